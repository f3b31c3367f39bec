/*
 * Holds one record of four integers read from JSON, either a raw string parsed first or a ready
 * dictionary; both paths fill fields through SetParam, and the empty constructor leaves all four
 * at zero.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MRecipient
{
    public int id;
	public int group;
	public int m_item_id;
	public int req_num;

    public MRecipient()
    {

    }

    //	<function>constructor</function>
    //	<param name="json">String : </param>
    public MRecipient(string json)
    {
        System.Collections.Generic.Dictionary<string, object> dic = JSONParser.GetDictJSON(json);
        SetParam(dic);
    }
    //	<function>constructor</function>
    //	<param name="jsonDic">Dictionary : </param>
    public MRecipient(System.Collections.Generic.Dictionary<string, object> jsonDic)
    {
        SetParam(jsonDic);
    }
    private void SetParam(System.Collections.Generic.Dictionary<string, object> jsonDic)
    {
        // Each field is read by its exact key name through GetDictValInt, so the JSON keys must
        // match these spellings.
        id = JSONParser.GetDictValInt(jsonDic, "id");
		group = JSONParser.GetDictValInt(jsonDic, "group");
		m_item_id = JSONParser.GetDictValInt(jsonDic, "m_item_id");
		req_num = JSONParser.GetDictValInt(jsonDic, "req_num");

    }
}
