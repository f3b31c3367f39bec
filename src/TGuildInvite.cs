/*
 * Holds one guild invitation addressed to a specific user, together with its status code. Either
 * parsing constructor fills it from JSON via SetParam.
 */
using UnityEngine;
using System.Collections.Generic;

public class TGuildInvite
{
  public ulong id;					//主キー
	public ulong t_guild_id;			//ギルドid
	public ulong t_target_user_id;	//招待を受け取るユーザーid
	public int invite_status;			//招待状態

    public TGuildInvite()
    {
    }
    
    public TGuildInvite(string json)
    {
        Dictionary<string, object> entityDic = JSONParser.GetDictJSON(json);
        SetParam(entityDic);
    }

    public TGuildInvite(Dictionary<string, object> jsonDic)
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
        // This id names the receiving user, and no sender field is kept.
        t_target_user_id = JSONParser.GetDictValUlong(jsonDic, "t_target_user_id");
        // The status is a plain int, and its codes are not defined in this class.
        invite_status = JSONParser.GetDictValInt(jsonDic, "invite_status");
    }
}
