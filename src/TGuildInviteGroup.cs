/*
 * Holds a guild-level invitation status with no target user, filled from JSON by either parsing
 * constructor through SetParam. Its keys are those of TGuildInvite minus t_target_user_id.
 */
using UnityEngine;
using System.Collections.Generic;

public class TGuildInviteGroup
{
	public ulong id;					//主キー
	public ulong t_guild_id;			//ギルドid
	public int invite_status;			//招待状態

    public TGuildInviteGroup()
    {
    }
    
    public TGuildInviteGroup(string json)
    {
        Dictionary<string, object> entityDic = JSONParser.GetDictJSON(json);
        SetParam(entityDic);
    }

    public TGuildInviteGroup(Dictionary<string, object> jsonDic)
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
        // Read as int, matching TGuildInvite.invite_status.
        invite_status = JSONParser.GetDictValInt(jsonDic, "invite_status");
    }
}
