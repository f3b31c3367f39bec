/*
 * Holds one quest record. The string constructor parses JSON text into a dictionary and then takes
 * the same path as the dictionary constructor, where SetParam reads each field under a key
 * identical to its name. The parameterless constructor leaves every field at its default: zero for
 * numbers and null for strings.
 */
using System.Collections.Generic;

public class MQuest {
	public int id;
	public string title;
	public int m_stage_id;
	public int use_ap;
	public int area_num;
	public int diff_type;
	public int reward_id;
	public int direction;
	/// <summary>
	/// The map positions are the only fields read as floats.
	/// </summary>
	public float x_pos;
	public float y_pos;
	public int rank_s;
	public int rank_a;
	public int rank_b;
	public string mission_title;
	public string mission_clear_detail;
	public int reward_kind;
	public int reward_num;
	public int visible_type;
	public int visible_id;
	public int visible_arrow;
	public int m_pet_id;
	public int max_tresure;
	/// <summary>
	/// exp and money are read as ulong rather than int, so values above the int range survive
	/// parsing.
	/// </summary>
	public ulong exp;
	public ulong money;
	public int m_drop_group;
	public int bgm_type;
	
	public MQuest () {}
	public MQuest (string json) {
		Dictionary<string, object> jsonDic = JSONParser.GetDictJSON(json);
		SetParam (jsonDic);
	}
	public MQuest (Dictionary<string, object> jsonDic) {
		SetParam (jsonDic);
	}
	/// <summary>
	/// Each key must match its JSON name exactly, for example "max_tresure". What a missing or
	/// mistyped key yields is decided by JSONParser, not here.
	/// </summary>
	private void SetParam (Dictionary<string, object> jsonDic){
		this.id = JSONParser.GetDictValInt (jsonDic, "id");
		this.title = JSONParser.GetDictValString(jsonDic,"title");
		this.m_stage_id = JSONParser.GetDictValInt (jsonDic, "m_stage_id");
		this.use_ap = JSONParser.GetDictValInt (jsonDic, "use_ap");
		this.area_num = JSONParser.GetDictValInt (jsonDic, "area_num");
		this.diff_type = JSONParser.GetDictValInt (jsonDic, "diff_type");
		this.reward_id = JSONParser.GetDictValInt (jsonDic, "reward_id");
		this.direction = JSONParser.GetDictValInt (jsonDic, "direction");
		this.x_pos = JSONParser.GetDictValFloat (jsonDic, "x_pos");
		this.y_pos = JSONParser.GetDictValFloat (jsonDic, "y_pos");
		this.rank_s = JSONParser.GetDictValInt (jsonDic, "rank_s");
		this.rank_a = JSONParser.GetDictValInt (jsonDic, "rank_a");
		this.rank_b = JSONParser.GetDictValInt (jsonDic, "rank_b");
		this.mission_title = JSONParser.GetDictValString(jsonDic,"mission_title");
		this.mission_clear_detail = JSONParser.GetDictValString(jsonDic,"mission_clear_detail");
		this.reward_kind = JSONParser.GetDictValInt (jsonDic, "reward_kind");
		this.reward_num = JSONParser.GetDictValInt (jsonDic, "reward_num");
		this.visible_type = JSONParser.GetDictValInt (jsonDic, "visible_type");
		this.visible_id = JSONParser.GetDictValInt (jsonDic, "visible_id");
		this.visible_arrow = JSONParser.GetDictValInt (jsonDic, "visible_arrow");
		this.m_pet_id = JSONParser.GetDictValInt (jsonDic, "m_pet_id");
		this.max_tresure = JSONParser.GetDictValInt (jsonDic, "max_tresure");
		this.exp = JSONParser.GetDictValUlong (jsonDic, "exp");
		this.money = JSONParser.GetDictValUlong (jsonDic, "money");
		this.m_drop_group = JSONParser.GetDictValInt (jsonDic, "m_drop_group");
		this.bgm_type = JSONParser.GetDictValInt (jsonDic, "bgm_type");

	}
}
