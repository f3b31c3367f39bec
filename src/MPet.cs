/*
 * Holds one pet master record with the same stat, skill, SP, prefab and voice layout as the enemy
 * record. Both parsing constructors funnel into SetParam, which reads each field from the JSON key
 * of the same name through JSONParser; base_size is the only float, and name, detail, chara_serial
 * and kizuna are the only strings.
 */
using UnityEngine;
using System.Collections.Generic;

public class MPet {

	public int	id;				// ID
	public string name;			// 名前
	public string detail;		// ステータス詳細
	public int	max_awake;		// 覚醒数
	/// <summary>
	/// max_life and life, like max_atk and atk, are separate values read from separate keys;
	/// nothing here derives one from the other.
	/// </summary>
	public int	max_life;		// HP
	public int	life;			// HP
	public int	weapon_type;	// 武器タイプ	1:腕	2:剣	3:槍	4:弓	5:杖
	public int	attr;			// 属性
	public int	kind;			// 種類、タイプ	1:パワー	2:スピード	3:ガード
	public int	atk;			// 攻撃力
	public int	max_atk;		// 攻撃力
	public int	def;			// 防御力
	public int	spd;			// 移動速度
	public int	stan;			// ひるみ
	public int	atk_attr1;		// タイプダメージの追加倍率
	public int	atk_attr2;		// タイプダメージの追加倍率
	public int	atk_attr3;		// タイプダメージの追加倍率
	public int	atk_attr4;		// タイプダメージの追加倍率
	public int	atk_attr5;		// タイプダメージの追加倍率
	public int	reach;			// リーチ
	public int	target_num;		// 対象人数
	public int	kb;				// ノックバック
	public int	kb_interval;	// ノックバック間隔	
	public int	bonus_sp;		// バトル開始時SP
	public int	atk_frame;		// 攻撃速度
	public int	revival_sp;		// 復活時のSP
	public int	m_rare_id;		// レア度ID
	public int	m_skill_id;		// スキルID
	public int	cool_time;		// クールタイム
	public int	prefab;			// プレファブID
	public string chara_serial; // キャラシリアル
	public string kizuna; // 絆

	/// <summary>
	/// Read as a float, so fractional model sizes survive parsing.
	/// </summary>
	public float base_size;	// モデルのサイズ

	public int se_type;		// 音声タイプ

	public MPet() { }
	public MPet(string json) {
		Dictionary<string, object> jsonDic = JSONParser.GetDictJSON(json);
		SetParam(jsonDic);
	}
	public MPet(Dictionary<string, object> jsonDic) {
		SetParam(jsonDic);
	}
	/// <summary>
	/// The read order differs from the declaration order, but each field has its own key, so none
	/// depends on another.
	/// </summary>
	private void SetParam(Dictionary<string, object> jsonDic) {
		id = JSONParser.GetDictValInt(jsonDic, "id");
		name = JSONParser.GetDictValString(jsonDic, "name");
		detail = JSONParser.GetDictValString(jsonDic, "detail");
		weapon_type = JSONParser.GetDictValInt(jsonDic, "weapon_type");
		attr = JSONParser.GetDictValInt(jsonDic, "attr");
		max_awake = JSONParser.GetDictValInt(jsonDic, "max_awake");
		max_life = JSONParser.GetDictValInt(jsonDic, "max_life");
		life = JSONParser.GetDictValInt(jsonDic, "life");
		kind = JSONParser.GetDictValInt(jsonDic, "kind");
		atk = JSONParser.GetDictValInt(jsonDic, "atk");
		max_atk = JSONParser.GetDictValInt(jsonDic, "max_atk");
		def = JSONParser.GetDictValInt(jsonDic, "def");
		spd = JSONParser.GetDictValInt(jsonDic, "spd");
		stan = JSONParser.GetDictValInt(jsonDic, "stan");
		atk_attr1 = JSONParser.GetDictValInt(jsonDic, "atk_attr1");
		atk_attr2 = JSONParser.GetDictValInt(jsonDic, "atk_attr2");
		atk_attr3 = JSONParser.GetDictValInt(jsonDic, "atk_attr3");
		atk_attr4 = JSONParser.GetDictValInt(jsonDic, "atk_attr4");
		atk_attr5 = JSONParser.GetDictValInt(jsonDic, "atk_attr5");
		reach = JSONParser.GetDictValInt(jsonDic, "reach");
		target_num = JSONParser.GetDictValInt(jsonDic, "target_num");
		kb = JSONParser.GetDictValInt(jsonDic, "kb");
		kb_interval = JSONParser.GetDictValInt(jsonDic, "kb_interval");
		// bonus_sp and revival_sp are stored as plain amounts, with no cap against any SP maximum
		// applied here.
		bonus_sp = JSONParser.GetDictValInt(jsonDic, "bonus_sp");
		atk_frame = JSONParser.GetDictValInt(jsonDic, "atk_frame");
		revival_sp = JSONParser.GetDictValInt(jsonDic, "revival_sp");
		// m_rare_id, m_skill_id and prefab are ids into other tables and are stored as read, with
		// no check here that a matching row exists.
		m_rare_id = JSONParser.GetDictValInt(jsonDic, "m_rare_id");
		m_skill_id = JSONParser.GetDictValInt(jsonDic, "m_skill_id");
		cool_time = JSONParser.GetDictValInt(jsonDic, "cool_time");
		prefab = JSONParser.GetDictValInt(jsonDic, "prefab");
		chara_serial = JSONParser.GetDictValString(jsonDic, "chara_serial");
		kizuna = JSONParser.GetDictValString(jsonDic, "kizuna");
		base_size = JSONParser.GetDictValFloat(jsonDic, "base_size");
		// se_type is read last and has no dependency on the earlier fields.
		se_type = JSONParser.GetDictValInt(jsonDic, "se_type");
	}
}
