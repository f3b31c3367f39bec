/*
 * Holds one owned character plus extra party-display stats. It can be built from JSON (a string or
 * a dictionary, both through SetParam), from a bare master id, by copying another TChara, or from
 * a master record at a given level. Only SetParam fills deck, venture, newly, leader, username and
 * userlv, so the other constructors leave those at defaults. Instances from JSON fill the
 * character and leader lists of the login and unit DTOs.
 */
using UnityEngine;
using System.Collections.Generic;

public class TChara
{
    public ulong id;				// 連番
	public ulong t_user_id;			// ユーザーID
	public int m_chara_id;			// キャラマスタID
	public int level;				// レベル
	public int awake;				// 覚醒回数
	public ulong exp;				// 経験値
	public int deck;				// デッキ上の配置
	public int venture;				// 出陣可能時間
	public int newly;				// 開放キャラか否か
	public int leader;				// リーダー設定か

    // パーティ表示用
	public string username;			// ユーザー名
	public int userlv;				// ユーザーLv
	public int max_level;			// Lv上限
	public int life;      			// HP
	public int atk;       			// 攻撃
	public int skill_atk; 			// スキル攻撃

    public TChara()
    {
    }

    /// <param name="m_chara_id">マスターキャラID</param>
    public TChara(int m_chara_id)
    {
        // The master id doubles as id. For example, 12 gives id 12, m_chara_id 12, level 1,
        // max_level 50, awake 0, exp 0 and t_user_id 0.
        id = (ulong)m_chara_id;
        t_user_id = 0;
        this.m_chara_id = m_chara_id;
        level = 1;
        max_level = 50;
        awake = 0;
        exp = 0;
    }

    /// <summary>
    /// Copies only identity, level, cap, awake and exp, so life, atk, skill_atk and the deck and
    /// display fields stay at defaults.
    /// </summary>
    public TChara(TChara tChara)
    {
        id = tChara.id;
        t_user_id = tChara.t_user_id;
        m_chara_id = tChara.m_chara_id;
        level = tChara.level;
        max_level = tChara.max_level;
        awake = tChara.awake;
        exp = tChara.exp;
    }
    
    public TChara(string json)
    {
        Dictionary<string, object> entityDic = JSONParser.GetDictJSON(json);
        SetParam(entityDic);

    }

    /// <summary>
    /// Takes id and m_chara_id from mChara.id, awake from mChara.max_awake and life and atk from
    /// the master, with max_level fixed at 50 and skill_atk at 0.
    /// </summary>
    public TChara(ulong tUserId, MChara mChara, int level)
    {
        id = (ulong)mChara.id;
        t_user_id = tUserId;
        this.m_chara_id = mChara.id;
        this.level = level;
        max_level = 50;
        awake = mChara.max_awake;
        exp = 0;
        life = mChara.life;
        atk = mChara.atk;
        skill_atk = 0;
    }

    public TChara(Dictionary<string, object> jsonDic)
    {
        SetParam(jsonDic);
    }


	/// <summary>
	/// 取得データをクラスにセットする
	/// </summary>
	/// <param name="jsonDic">Json Dictionary</param>
	private void SetParam(Dictionary<string, object> jsonDic)
    {
		id = JSONParser.GetDictValUlong    (jsonDic, "id");
		t_user_id = JSONParser.GetDictValUlong (jsonDic, "t_user_id");
		m_chara_id = JSONParser.GetDictValInt    (jsonDic, "m_chara_id");
		level = JSONParser.GetDictValInt    (jsonDic, "level");
		awake = JSONParser.GetDictValInt    (jsonDic, "awake");
		exp = JSONParser.GetDictValUlong     (jsonDic, "exp");
		deck = JSONParser.GetDictValInt     (jsonDic, "deck");
		venture = JSONParser.GetDictValInt   (jsonDic, "venture");
		newly = JSONParser.GetDictValInt     (jsonDic, "newly");
		leader = JSONParser.GetDictValInt    (jsonDic, "leader");
		// These two display fields use JSON names that differ from the field names: user_level and
		// user_name.
		userlv = JSONParser.GetDictValInt    (jsonDic, "user_level");
		username = JSONParser.GetDictValString  (jsonDic, "user_name");
		life = JSONParser.GetDictValInt     (jsonDic, "life");
		max_level = JSONParser.GetDictValInt     (jsonDic, "max_level");
		atk = JSONParser.GetDictValInt  (jsonDic, "atk");
		skill_atk = JSONParser.GetDictValInt (jsonDic, "skill_atk");
	}
}
