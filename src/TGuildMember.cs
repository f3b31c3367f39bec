/*
 * Holds one user's membership in a guild: role, accumulated points, and join and leave dates.
 * Either parsing constructor fills it from JSON through SetParam.
 */
using UnityEngine;
using System.Collections.Generic;

public class TGuildMember
{
    public ulong id;					//主キー
	public ulong t_guild_id;			//ギルドid
	public ulong t_user_id;			//ユーザーid
	public int role;					//ロール
	public ulong point;				//累計ポイント
	public string join_date;			//加入日
	public string remove_date;		//脱退日

    public TGuildMember()
    {
    }
    
    public TGuildMember(string json)
    {
        Dictionary<string, object> entityDic = JSONParser.GetDictJSON(json);
        SetParam(entityDic);
    }

    public TGuildMember(Dictionary<string, object> jsonDic)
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
        role = JSONParser.GetDictValInt(jsonDic, "role");
        point = JSONParser.GetDictValUlong(jsonDic, "point");
        // Both dates are kept as the strings sent, with no date parsing, so ordering or comparing
        // them is left to callers.
        join_date = JSONParser.GetDictValString(jsonDic, "join_date");
        remove_date = JSONParser.GetDictValString(jsonDic, "remove_date");
    }
}
