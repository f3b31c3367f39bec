/*
 * Holds one invite that pairs a user with a target user, filled from JSON by either parsing
 * constructor via SetParam.
 */
using UnityEngine;
using System.Collections.Generic;

public class TInvite
{
    public ulong id;
	public ulong t_user_id;			//ユーザーID
	public ulong t_user_id_target;		//ターゲットユーザーID

    public TInvite()
    {
    }
    
    public TInvite(string json)
    {
        Dictionary<string, object> entityDic = JSONParser.GetDictJSON(json);
        SetParam(entityDic);
    }

    public TInvite(Dictionary<string, object> jsonDic)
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
        // The key order differs from TGuildInvite: here the target suffix comes last, as
        // t_user_id_target.
        t_user_id_target = JSONParser.GetDictValUlong(jsonDic, "t_user_id_target");
    }
}
