/*
 * Holds one device registration: a string id, the owning user, a device kind and a push token.
 * Either the string or the dictionary constructor fills it through SetParam, while the
 * parameterless constructor leaves all fields at defaults.
 */
using UnityEngine;
using System.Collections.Generic;

public class TDevice
{
    public string id;					//UUID
	public ulong t_user_id;				//ユーザーID
	public int kind;					//機種
	public string token;				//iOS/Androidのトークン

    public TDevice()
    {
    }
    
    public TDevice(string json)
    {
        Dictionary<string, object> entityDic = JSONParser.GetDictJSON(json);
        SetParam(entityDic);
    }

    public TDevice(Dictionary<string, object> jsonDic)
    {
        SetParam(jsonDic);
    }

    /// <summary>
    /// 取得データをクラスにセットする
    /// </summary>
    /// <param name="jsonDic">Json Dictionary</param>
    private void SetParam(Dictionary<string, object> jsonDic)
    {
        id = JSONParser.GetDictValString(jsonDic, "id");
        t_user_id = JSONParser.GetDictValUlong(jsonDic, "t_user_id");
        kind = JSONParser.GetDictValInt(jsonDic, "kind");
        token = JSONParser.GetDictValString(jsonDic, "token");
    }
}
