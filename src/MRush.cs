/*
 * Holds one record, built either from explicit values or from JSON. The string and dictionary
 * constructors share SetParam, which reads every field under a key equal to its name, with size as
 * the only float.
 */
using System.Collections.Generic;

public class MRush {
	public int id;
	public int m_quest_id;
	public int rush_no;
	public int group;
	public string req_1;
	public string req_2;
	public int connect;
	public int m_enemy_id;
	public int enemy_lv;
	public float size;
	public int pos;
	public int lane;
	public int treasure_pri;
	public int boss;
	
	public MRush () {}
	/// <summary>
	/// Builds a record without JSON. Its parameter order differs from the field order, so arguments
	/// must be passed by this signature. req_1, req_2, connect, size and pos are not set and keep
	/// their defaults (null or zero).
	/// </summary>
	public MRush (int id, int m_quest_id,  int m_enemy_id,
				  int enemy_lv, int rush_no, int group, int lane, 
	              int treasure_pri, int boss) {
		this.id = id;
		this.m_quest_id = m_quest_id;
		this.m_enemy_id = m_enemy_id;
		this.enemy_lv = enemy_lv;
		this.rush_no = rush_no;
		this.group = group;
		this.lane = lane;
		this.treasure_pri = treasure_pri;
		this.boss = boss;
	}
	public MRush (string json) {
		Dictionary<string, object> jsonDic = JSONParser.GetDictJSON(json);
		SetParam (jsonDic);
	}
	public MRush (Dictionary<string, object> jsonDic) {
		SetParam (jsonDic);
	}
	/// <summary>
	/// Unlike the value constructor, this path fills all fields, including the two string
	/// requirements.
	/// </summary>
	private void SetParam (Dictionary<string, object> jsonDic){
		this.id = JSONParser.GetDictValInt (jsonDic, "id");
		this.m_quest_id = JSONParser.GetDictValInt (jsonDic, "m_quest_id");
		this.rush_no = JSONParser.GetDictValInt (jsonDic, "rush_no");
		this.group = JSONParser.GetDictValInt (jsonDic, "group");
		this.req_1 = JSONParser.GetDictValString(jsonDic,"req_1");
		this.req_2 = JSONParser.GetDictValString(jsonDic,"req_2");
		this.connect = JSONParser.GetDictValInt (jsonDic, "connect");
		this.m_enemy_id = JSONParser.GetDictValInt (jsonDic, "m_enemy_id");
		this.enemy_lv = JSONParser.GetDictValInt (jsonDic, "enemy_lv");
		this.size = JSONParser.GetDictValFloat (jsonDic, "size");
		this.pos = JSONParser.GetDictValInt (jsonDic, "pos");
		this.lane = JSONParser.GetDictValInt (jsonDic, "lane");
		this.treasure_pri = JSONParser.GetDictValInt (jsonDic, "treasure_pri");
		this.boss = JSONParser.GetDictValInt (jsonDic, "boss");

	}
}
