/*
 * Holds one character master record with display text, combat stats (base and maximum life and
 * attack, defence, speed, reach, knockback and per-type damage bonuses), skill and SP settings,
 * and prefab and voice identifiers. The JSON-string and dictionary constructors both call
 * SetParam, which copies each key one-to-one through JSONParser and then builds fullName from
 * prefix and name. fullName is computed only at parse time, so changing prefix or name afterwards
 * leaves it stale.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MChara {
	public int	id;					// ID
	public string prefix;			// プレフィックス
	public string name;				// 名前
	public string detail;			// ステータス詳細

	public int	max_awake;			// 覚醒数
	public int	max_life;			// HP
	public int	life;				// HP
	public int	kb;					// ノックバック
	public int	def;				// 防御力
	public int	attr;				// 属性
	public int	m_rare_id;			// レア度ID
	public int	kind;				// 種類、タイプ　1:パワー	2:スピード	3:ガード
	public int	max_atk;				// 攻撃力
	public int	atk;				// 攻撃力
	public int	weapon_type;		// 武器タイプ	1:腕	2:剣	3:槍	4:弓	5:杖
	public int	stan;				// ひるみ
	public int	reach;				// リーチ
	public int	target_num;			// 対象人数
	public int	atk_frame;			// 攻撃速度
	public int	spd;				// 移動速度
	public int	kb_interval;		// ノックバック間隔
	public int	atk_attr1;			// タイプダメージの追加倍率
	public int	atk_attr2;			// タイプダメージの追加倍率
	public int	atk_attr3;			// タイプダメージの追加倍率
	public int	atk_attr4;			// タイプダメージの追加倍率
	public int	atk_attr5;			// タイプダメージの追加倍率
	public int	m_skill_id;			// スキルID
	public int	revival_sp;			// 復活時のSP
	public int	bonus_sp;			// バトル開始時SP
	public int	cool_time;			// クールタイム
	public int	prefab;				// プレファブID('table Prefabs')
	public string chara_serial;		// キャラシリアル
	public string kizuna;			// 絆

	public float base_size;			// 基準サイズ

	/// <summary>
	/// Derived display name set at the end of SetParam; it is not read from any JSON key.
	/// </summary>
	public string fullName;
	
	public int se_type;				// 音声タイプ

	public MChara() { }
	public MChara(string json) {
		Dictionary<string, object> jsonDic = JSONParser.GetDictJSON(json);
		SetParam(jsonDic);
	}
	public MChara(Dictionary<string, object> jsonDic) {
		SetParam(jsonDic);
	}
	/// <summary>
	/// Key order is free except that prefix and name must be assigned before the fullName branch
	/// reads them.
	/// </summary>
	private void SetParam(Dictionary<string, object> jsonDic) {
		id = JSONParser.GetDictValInt(jsonDic, "id");
		prefix = JSONParser.GetDictValString(jsonDic, "prefix");
		name = JSONParser.GetDictValString(jsonDic, "name");
		detail = JSONParser.GetDictValString(jsonDic, "detail");
		weapon_type = JSONParser.GetDictValInt(jsonDic, "weapon_type");
		attr = JSONParser.GetDictValInt(jsonDic, "attr");
		max_awake = JSONParser.GetDictValInt(jsonDic, "max_awake");
		life = JSONParser.GetDictValInt(jsonDic, "life");
		max_life = JSONParser.GetDictValInt(jsonDic, "max_life");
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
		m_rare_id = JSONParser.GetDictValInt(jsonDic, "m_rare_id");
		bonus_sp = JSONParser.GetDictValInt(jsonDic, "bonus_sp");
		atk_frame = JSONParser.GetDictValInt(jsonDic, "atk_frame");
		revival_sp = JSONParser.GetDictValInt(jsonDic, "revival_sp");
		m_skill_id = JSONParser.GetDictValInt(jsonDic, "m_skill_id");
		cool_time = JSONParser.GetDictValInt(jsonDic, "cool_time");
		prefab = JSONParser.GetDictValInt(jsonDic, "prefab");
		chara_serial = JSONParser.GetDictValString(jsonDic, "chara_serial");
		kizuna = JSONParser.GetDictValString(jsonDic, "kizuna");
		base_size = JSONParser.GetDictValFloat(jsonDic, "base_size");
		
		// An empty prefix yields the bare name; otherwise the prefix is wrapped in brackets with a
		// [-] marker ahead of the name, e.g. prefix A and name B give [A[-]]B.
		if (prefix.Equals(string.Empty)) {
			fullName = name;
		} else{
			fullName = "[" + prefix + "[-]]" + name;
		}

		// se_type is read after fullName is built, and its position has no effect on the other
		// fields.
		se_type = JSONParser.GetDictValInt(jsonDic, "se_type");
	}
}
