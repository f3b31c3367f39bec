/*
 * Holds one record read from JSON. The string constructor parses the text and then takes the
 * dictionary constructor's path into SetParam, which reads each field under a key identical to its
 * name. The parameterless constructor leaves all fields at zero or null.
 */
using System.Collections.Generic;

public class MSkill {
	public int id;
	public string name;
	public string detail;
	public int max_atk;
	public int atk;
	public int kind;
	public int weapon_type;
	public int reach;
	public int target_num;
	public int atk_frame;
	public int atk_attr1;
	public int atk_attr2;
	public int atk_attr3;
	public int atk_attr4;
	public int atk_attr5;
	public int stan;
	public int kb_interval;
	public int skill_sp;
	public int hit_num;
	public int cool_time;
	public int se_type;

	public MSkill () {}
	public MSkill (string json) {
		Dictionary<string, object> jsonDic = JSONParser.GetDictJSON(json);
		SetParam (jsonDic);
	}
	public MSkill (Dictionary<string, object> jsonDic) {
		SetParam (jsonDic);
	}
	/// <summary>
	/// Fields are assigned in a different order from their declarations. Each assignment is
	/// independent of the others, so this order has no effect on the result.
	/// </summary>
	private void SetParam (Dictionary<string, object> jsonDic){
		this.id = JSONParser.GetDictValInt (jsonDic, "id");
		this.name = JSONParser.GetDictValString(jsonDic,"name");
		this.detail = JSONParser.GetDictValString(jsonDic,"detail");
		this.kind = JSONParser.GetDictValInt (jsonDic, "kind");
		this.weapon_type = JSONParser.GetDictValInt (jsonDic, "weapon_type");
		this.skill_sp = JSONParser.GetDictValInt (jsonDic, "skill_sp");
		this.atk = JSONParser.GetDictValInt (jsonDic, "atk");
		this.max_atk = JSONParser.GetDictValInt (jsonDic, "max_atk");
		this.stan = JSONParser.GetDictValInt (jsonDic, "stan");
		// The five attack attributes are separate int fields, each read under its own numbered
		// key.
		this.atk_attr1 = JSONParser.GetDictValInt (jsonDic, "atk_attr1");
		this.atk_attr2 = JSONParser.GetDictValInt (jsonDic, "atk_attr2");
		this.atk_attr3 = JSONParser.GetDictValInt (jsonDic, "atk_attr3");
		this.atk_attr4 = JSONParser.GetDictValInt (jsonDic, "atk_attr4");
		this.atk_attr5 = JSONParser.GetDictValInt (jsonDic, "atk_attr5");
		this.reach = JSONParser.GetDictValInt (jsonDic, "reach");
		this.target_num = JSONParser.GetDictValInt (jsonDic, "target_num");
		this.cool_time = JSONParser.GetDictValInt (jsonDic, "cool_time");
		this.atk_frame = JSONParser.GetDictValInt (jsonDic, "atk_frame");
		this.kb_interval = JSONParser.GetDictValInt (jsonDic, "kb_interval");
		this.hit_num = JSONParser.GetDictValInt (jsonDic, "hit_num");
		this.se_type = JSONParser.GetDictValInt (jsonDic, "se_type");
	}
}
