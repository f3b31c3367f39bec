/*
 * Holds one diamond log entry (user, kind label and amount), filled from JSON by the string or
 * dictionary constructor, both routing through SetParam.
 */
using UnityEngine;
using System.Collections.Generic;

public class TDiaLog
{
    public ulong id;					//mysqlのautoincrementID
	public ulong t_user_id;				//ユーザーID
	public string kind;					//課金、ガチャ、セット
	public int num;						//ダイヤ数

    public TDiaLog()
    {
    }
    
    public TDiaLog(string json)
    {
        Dictionary<string, object> entityDic = JSONParser.GetDictJSON(json);
        SetParam(entityDic);
    }

    public TDiaLog(Dictionary<string, object> jsonDic)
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
        // kind is kept as text, so callers compare strings rather than numeric codes.
        kind = JSONParser.GetDictValString(jsonDic, "kind");
        num = JSONParser.GetDictValInt(jsonDic, "num");
    }
}
