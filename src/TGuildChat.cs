/*
 * Holds one guild chat post: guild, poster and message text, filled from JSON through SetParam by
 * the string or dictionary constructor. The empty constructor leaves every field at its default.
 */
using UnityEngine;
using System.Collections.Generic;

public class TGuildChat
{
    public ulong id;					//主キー
	public ulong t_guild_id;			//ギルドid
	public ulong t_user_id;			//ユーザーid
	public string detail;				//投稿内容

    public TGuildChat()
    {
    }
    
    public TGuildChat(string json)
    {
        Dictionary<string, object> entityDic = JSONParser.GetDictJSON(json);
        SetParam(entityDic);
    }

    public TGuildChat(Dictionary<string, object> jsonDic)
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
        t_guild_id = JSONParser.GetDictValUlong(jsonDic, "t_guild_id");
        t_user_id = JSONParser.GetDictValUlong(jsonDic, "t_user_id");
        // The post text is taken as a string, with no length or content handling here.
        detail = JSONParser.GetDictValString(jsonDic, "detail");
    }
}
