/*
 * Holds one enemy master record with the same combat, skill, SP, prefab and voice fields as the
 * character record, but without the name prefix and the derived full name. Both parsing
 * constructors funnel into SetParam, which reads each field from the JSON key of the same name
 * through JSONParser; base_size is the only float.
 */
using UnityEngine;
using System.Collections.Generic;

public class MEnemy {

	public int	id;				// ID
	public int	attr;			// 属性
	public string name;			// 名前
	public string detail;		// ステータス詳細
	public int	max_awake;		// 覚醒数
	public int	weapon_type;	// 武器タイプ	1:腕	2:剣	3:槍	4:弓	5:杖	
	public int	life;			// HP
	public int	max_life;		// HP
	public int	kind;			// 種類、タイプ	1:パワー	2:スピード	3:ガード
	public int	atk;			// 攻撃力
	public int	max_atk;		// 攻撃力
	public int	def;			// 防御力
	public int	spd;			// 移動速度
	public int	stan;			// スタン付与確率
	public int	reach;			// リーチ
	public int	target_num;		// 対象人数
	public float	base_size;	// モデルのサイズ
	public int	atk_attr1;		// タイプダメージの追加倍率
	public int	atk_attr2;		// タイプダメージの追加倍率
	public int	atk_attr3;		// タイプダメージの追加倍率
	public int	atk_attr4;		// タイプダメージの追加倍率
	public int	atk_attr5;		// タイプダメージの追加倍率
	public int	kb;				// ノックバック
	public int	kb_interval;	// ノックバック間隔
	public int	atk_frame;		// 攻撃速度
	public int m_rare_id;		// レア度ID
	public int m_skill_id;		// 必殺技ID
	public int	prefab;			// プレファブID
	public int	revival_sp;		// 復帰時のSP
	public int	bonus_sp;		// バトル開始時のSP
	public int	cool_time;		// スキルのクールタイム
	public string chara_serial; // キャラシリアル
	public string kizuna; // 絆
	
	public int se_type;				// 音声タイプ

	public MEnemy() { }
	public MEnemy(string json) {
		Dictionary<string, object> jsonDic = JSONParser.GetDictJSON(json);
		SetParam(jsonDic);
	}
	public MEnemy(Dictionary<string, object> jsonDic) {
		SetParam(jsonDic);
	}
	/// <summary>
	/// Assignments follow the declaration order; no field depends on another, so the order can
	/// change freely.
	/// </summary>
	private void SetParam(Dictionary<string, object> jsonDic) {
		id = JSONParser.GetDictValInt(jsonDic, "id");
		attr = JSONParser.GetDictValInt(jsonDic, "attr");
		name = JSONParser.GetDictValString(jsonDic, "name");
		detail = JSONParser.GetDictValString(jsonDic, "detail");
		max_awake = JSONParser.GetDictValInt(jsonDic, "max_awake");
		weapon_type = JSONParser.GetDictValInt(jsonDic, "weapon_type");
		life = JSONParser.GetDictValInt(jsonDic, "life");
		max_life = JSONParser.GetDictValInt(jsonDic, "max_life");
		kind = JSONParser.GetDictValInt(jsonDic, "kind");
		// atk and max_atk, like life and max_life, are two separate values taken straight from the
		// record; nothing here relates or scales them.
		atk = (int)(JSONParser.GetDictValInt(jsonDic, "atk"));
		max_atk = (int)(JSONParser.GetDictValInt(jsonDic, "max_atk"));
		def = (int)(JSONParser.GetDictValInt(jsonDic, "def"));
		spd = (int)(JSONParser.GetDictValInt(jsonDic, "spd"));
		stan = (int)(JSONParser.GetDictValInt(jsonDic, "stan"));
		reach = (int)(JSONParser.GetDictValInt(jsonDic, "reach"));
		target_num = (int)(JSONParser.GetDictValInt(jsonDic, "target_num"));
		// Read as a float, so fractional model sizes survive parsing.
		base_size = JSONParser.GetDictValFloat(jsonDic, "base_size");
		atk_attr1 = JSONParser.GetDictValInt(jsonDic, "atk_attr1");
		atk_attr2 = JSONParser.GetDictValInt(jsonDic, "atk_attr2");
		atk_attr3 = JSONParser.GetDictValInt(jsonDic, "atk_attr3");
		atk_attr4 = JSONParser.GetDictValInt(jsonDic, "atk_attr4");
		atk_attr5 = JSONParser.GetDictValInt(jsonDic, "atk_attr5");
		kb = JSONParser.GetDictValInt(jsonDic, "kb");
		kb_interval = JSONParser.GetDictValInt(jsonDic, "kb_interval");
		atk_frame = JSONParser.GetDictValInt(jsonDic, "atk_frame");
		// m_rare_id, m_skill_id and prefab are ids into other tables and are stored as read, with
		// no check in this class that a matching row exists.
		m_rare_id = JSONParser.GetDictValInt(jsonDic, "m_rare_id");
		m_skill_id = JSONParser.GetDictValInt(jsonDic, "m_skill_id");
		prefab = JSONParser.GetDictValInt(jsonDic, "prefab");
		revival_sp = JSONParser.GetDictValInt(jsonDic, "revival_sp");
		bonus_sp = JSONParser.GetDictValInt(jsonDic, "bonus_sp");
		cool_time = JSONParser.GetDictValInt(jsonDic, "cool_time");
		// chara_serial and kizuna stay strings, read through GetDictValString.
		chara_serial = JSONParser.GetDictValString(jsonDic, "chara_serial");
		kizuna = JSONParser.GetDictValString(jsonDic, "kizuna");
		// se_type is read last and has no dependency on the earlier fields.
		se_type = JSONParser.GetDictValInt(jsonDic, "se_type");
	}
}
