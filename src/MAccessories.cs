/*
 * Holds one accessory master record: its identity, awakening cap, rarity, required attribute and
 * an ability kind with a base and maximum value. Both parsing constructors funnel into SetParam,
 * which reads each field from a string-keyed dictionary through JSONParser, so a raw JSON string
 * and an already decoded dictionary fill the object the same way.
 */
using UnityEngine;
using System.Collections.Generic;

public class MAccessories {
	public int	id;			// ID
	public int	max_awake;	// 覚醒数
	public string name;		// 名前
	public int	m_rare_id;	// レア度ID
	public int	req_attr;	// 選択属性
	public int	kind;		// アビリティ　種類
	public float value;		// アビリティ　値
	public float max_value;	// アビリティ　MAX値

	public MAccessories() { }
	public MAccessories(string json) {
		Dictionary<string, object> jsonDic = JSONParser.GetDictJSON(json);
		SetParam(jsonDic);
	}
	public MAccessories(Dictionary<string, object> jsonDic) {
		SetParam(jsonDic);
	}

	private void SetParam(Dictionary<string, object> jsonDic) {
		id = JSONParser.GetDictValInt(jsonDic, "id");
		max_awake = JSONParser.GetDictValInt(jsonDic, "max_awake");
		name = JSONParser.GetDictValString(jsonDic, "name");
		m_rare_id = JSONParser.GetDictValInt(jsonDic, "m_rare_id");
		req_attr = JSONParser.GetDictValInt(jsonDic, "req_attr");
		kind = JSONParser.GetDictValInt(jsonDic, "kind");
		value = JSONParser.GetDictValFloat(jsonDic, "value");
		max_value = JSONParser.GetDictValFloat(jsonDic, "max_value");
	}
}
