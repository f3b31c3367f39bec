/*
 * Holds one deck row: its number, main flag, five slot character ids and a leader id, filled from
 * JSON through SetParam by either parsing constructor. The slots are separate members rather than
 * an array, so code walking a deck must read t_chara_id_1 to t_chara_id_5 by name.
 */
using UnityEngine;
using System.Collections.Generic;

public class TDeck
{
    public ulong id;                    //主キー
	public ulong t_user_id;				//ユーザーID
	public int deck_no;					//デッキ番号
	public int main;					//メインデッキかどうかのフラグ
	public ulong t_chara_id_1;			//キャラID
	public ulong t_chara_id_2;			//キャラID
	public ulong t_chara_id_3;			//キャラID
	public ulong t_chara_id_4;			//キャラID
	public ulong t_chara_id_5;			//キャラID
	public ulong t_leader_chara_id;		//隊長キャラID

    public TDeck()
    {
    }
    
    public TDeck(string json)
    {
        Dictionary<string, object> entityDic = JSONParser.GetDictJSON(json);
        SetParam(entityDic);
    }

    public TDeck(Dictionary<string, object> jsonDic)
    {
        SetParam(jsonDic);
    }

    /// <summary>
    /// 取得データをクラスにセットする
    /// </summary>
    /// <param name="jsonDic">Json Dictionary</param>
    private void SetParam(Dictionary<string, object> jsonDic)
    {
        id = JSONParser.GetDictValUlong(jsonDic, "id");
        t_user_id = JSONParser.GetDictValUlong(jsonDic, "t_user_id");
        deck_no = JSONParser.GetDictValInt(jsonDic, "deck_no");
        main = JSONParser.GetDictValInt(jsonDic, "main");
        // The five slot keys follow the same t_chara_id_N pattern as the fields, so a further slot
        // needs both a new field and a new line here.
        t_chara_id_1 = JSONParser.GetDictValUlong(jsonDic, "t_chara_id_1");
        t_chara_id_2 = JSONParser.GetDictValUlong(jsonDic, "t_chara_id_2");
        t_chara_id_3 = JSONParser.GetDictValUlong(jsonDic, "t_chara_id_3");
        t_chara_id_4 = JSONParser.GetDictValUlong(jsonDic, "t_chara_id_4");
        t_chara_id_5 = JSONParser.GetDictValUlong(jsonDic, "t_chara_id_5");
        t_leader_chara_id = JSONParser.GetDictValUlong(jsonDic, "t_leader_chara_id");
    }
}
