/*
 * Holds one guild's main record: name, master user, current and maximum member counts, and level.
 * The string or dictionary constructor fills it from JSON through SetParam.
 */
using UnityEngine;
using System.Collections.Generic;

public class TGuildMain
{
    public ulong id;					//主キー
	public string name;				//ギルド名
	public ulong t_user_id;			//ギルドマスターid
	public int num;					//現在ギルド人数
	public int max_num;				//ギルド最大人数
	public int level;					//ギルドLv

    public TGuildMain()
    {
    }
    
    public TGuildMain(string json)
    {
        Dictionary<string, object> entityDic = JSONParser.GetDictJSON(json);
        SetParam(entityDic);
    }

    public TGuildMain(Dictionary<string, object> jsonDic)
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
        name = JSONParser.GetDictValString(jsonDic, "name");
        t_user_id = JSONParser.GetDictValUlong(jsonDic, "t_user_id");
        // num and max_num are read independently, and nothing here keeps num at or below max_num.
        num = JSONParser.GetDictValInt(jsonDic, "num");
        max_num = JSONParser.GetDictValInt(jsonDic, "max_num");
        level = JSONParser.GetDictValInt(jsonDic, "level");
    }
}
