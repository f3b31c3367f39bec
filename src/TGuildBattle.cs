/*
 * Holds one guild's result for a battle day: date, group, guild id, points and reward flag. Either
 * parsing constructor fills it from JSON through SetParam.
 */
using UnityEngine;
using System.Collections.Generic;

public class TGuildBattle
{
    public ulong id;					//主キー
	public string battle_date;			//対戦日
	public ulong group;					//グループ
	public ulong t_guild_id;			//ギルドid
	public ulong point;					//獲得したポイント
	public int get_reward;				//報酬を受け取ったか

    public TGuildBattle()
    {
    }
    
    public TGuildBattle(string json)
    {
        Dictionary<string, object> entityDic = JSONParser.GetDictJSON(json);
        SetParam(entityDic);
    }

    public TGuildBattle(Dictionary<string, object> jsonDic)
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
        // battle_date stays a string and is not parsed into a date type, so any comparison is on
        // text.
        battle_date = JSONParser.GetDictValString(jsonDic, "battle_date");
        group = JSONParser.GetDictValUlong(jsonDic, "group");
        t_guild_id = JSONParser.GetDictValUlong(jsonDic, "t_guild_id");
        point = JSONParser.GetDictValUlong(jsonDic, "point");
        // get_reward is an int flag, not a bool.
        get_reward = JSONParser.GetDictValInt(jsonDic, "get_reward");
    }
}
