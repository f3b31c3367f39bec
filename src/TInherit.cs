/*
 * Holds a transfer record linking a user id to a unique user id and its transfer password. Either
 * parsing constructor fills it from JSON through SetParam.
 */
using UnityEngine;
using System.Collections.Generic;

public class TInherit
{
    public ulong id;
	public ulong t_user_id;				//ユーザーID
	public ulong t_user_unique_id;		//ユーザー固有ID
	public string pass;					//引継パスワード

    public TInherit()
    {
    }
    
    public TInherit(string json)
    {
        Dictionary<string, object> entityDic = JSONParser.GetDictJSON(json);
        SetParam(entityDic);
    }

    public TInherit(Dictionary<string, object> jsonDic)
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
        t_user_unique_id = JSONParser.GetDictValUlong(jsonDic, "t_user_unique_id");
        // The password is stored as a plain string field on the object.
        pass = JSONParser.GetDictValString(jsonDic, "pass");
    }
}
