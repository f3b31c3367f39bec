/*
 * Holds two ulong ids and two int values read from the keys id, t_user_id, m_item_id and num, from
 * a JSON string or an already parsed dictionary; both constructors fill the fields through
 * SetParam.
 */
using System.Collections.Generic;

public class TItem
{
    public ulong id;
    public ulong t_user_id;
    public int m_item_id;
    public int num;


    /// <summary>
    /// Leaves every field at its default of zero.
    /// </summary>
    public TItem()
    {
    }

    public TItem(string json)
    {
        Dictionary<string, object> jsonDic = JSONParser.GetDictJSON(json);
        SetParam(jsonDic);
    }

    public TItem(Dictionary<string, object> jsonDic)
    {
        SetParam(jsonDic);
    }

    /// <summary>
    /// Each field is read with the JSONParser getter matching its type: ulong for the ids, int for
    /// m_item_id and num.
    /// </summary>
    void SetParam(Dictionary<string, object> jsonDic)
    {
        id = JSONParser.GetDictValUlong(jsonDic,"id");
        t_user_id = JSONParser.GetDictValUlong(jsonDic,"t_user_id");
        m_item_id = JSONParser.GetDictValInt(jsonDic,"m_item_id");
        num = JSONParser.GetDictValInt(jsonDic,"num");
    }

}
