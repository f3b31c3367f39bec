/*
 * Holds one user's share of a guild battle day, with the same fields as TGuildBattle plus
 * t_user_id. Either parsing constructor fills it from JSON through SetParam.
 */
using UnityEngine;
using System.Collections.Generic;

public class TGuildBattleMember
{
   public ulong id;					//主キー
	public string battle_date;		//対戦日
	public ulong group;				//グループ
	public ulong t_guild_id;			//ギルドid
	public ulong t_user_id;			//ユーザーid
	public ulong point;				//獲得したポイント
	public int get_reward;			//報酬を受け取ったか

    public TGuildBattleMember()
    {
    }
    
    public TGuildBattleMember(string json)
    {
        Dictionary<string, object> entityDic = JSONParser.GetDictJSON(json);
        SetParam(entityDic);
    }

    public TGuildBattleMember(Dictionary<string, object> jsonDic)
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
        battle_date = JSONParser.GetDictValString(jsonDic, "battle_date");
        group = JSONParser.GetDictValUlong(jsonDic, "group");
        t_guild_id = JSONParser.GetDictValUlong(jsonDic, "t_guild_id");
        // This is the only key beyond the TGuildBattle mapping. The others match it key for key,
        // so a change to one mapping may need mirroring in the other.
        t_user_id = JSONParser.GetDictValUlong(jsonDic, "t_user_id");
        point = JSONParser.GetDictValUlong(jsonDic, "point");
        get_reward = JSONParser.GetDictValInt(jsonDic, "get_reward");
    }
}
