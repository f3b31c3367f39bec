/*
 * Holds one gacha history entry: owner, gacha master id and the master id of the character
 * obtained. SetParam does the JSON mapping and is called by both parsing constructors.
 */
using UnityEngine;
using System.Collections.Generic;

public class TGachaLog
{
    public ulong id;			//連番
	public ulong t_user_id;		//ユーザーID
	public int m_gacha_id;		//ガチャID
	public int get_m_chara_id;	//レアキャラID  

    public TGachaLog()
    {
    }
    
    public TGachaLog(string json)
    {
        Dictionary<string, object> entityDic = JSONParser.GetDictJSON(json);
        SetParam(entityDic);
    }

    public TGachaLog(Dictionary<string, object> jsonDic)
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
        m_gacha_id = JSONParser.GetDictValInt(jsonDic, "m_gacha_id");
        // Both ids here are int master keys, unlike the ulong id and t_user_id.
        get_m_chara_id = JSONParser.GetDictValInt(jsonDic, "get_m_chara_id");
    }
}
