/*
 * Holds one linked-account record. Both parsing constructors route through SetParam, so the
 * JSON-to-field mapping lives in one place, and the empty constructor leaves every field at its
 * default.
 */
using UnityEngine;
using System.Collections.Generic;

public class TAaccount
{
    public string id;                  // 連携アカウント名
    public ulong t_user_id;            // t_userテーブルの主キー

    public TAaccount()
    {
    }

    /// <summary>
    /// Parses the string into a dictionary first, then applies the same mapping as the dictionary
    /// constructor.
    /// </summary>
    public TAaccount(string json)
    {
        Dictionary<string, object> entityDic = JSONParser.GetDictJSON(json);
        SetParam(entityDic);
    }

    public TAaccount(Dictionary<string, object> jsonDic)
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
    }
}
