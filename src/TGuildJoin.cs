/*
 * Holds three ulong ids read from the keys id, t_guild_id and t_user_id, taken either from a JSON
 * string parsed by JSONParser.GetDictJSON or from an already parsed dictionary; both paths fill
 * the fields through SetParam.
 */
using System.Collections.Generic;

public class TGuildJoin
{
    public ulong id;
    public ulong t_guild_id;
    public ulong t_user_id;

    /// <summary>
    /// Leaves every id at its default of zero.
    /// </summary>
    public TGuildJoin()
    {
    }

    public TGuildJoin(string json)
    {
        Dictionary<string, object> jsonDic = JSONParser.GetDictJSON(json);
        SetParam(jsonDic);
    }

    public TGuildJoin(Dictionary<string, object> jsonDic)
    {
        SetParam(jsonDic);
    }

    void SetParam(Dictionary<string, object> jsonDic)
    {
        id = JSONParser.GetDictValUlong(jsonDic, "id");
        t_guild_id = JSONParser.GetDictValUlong(jsonDic,"t_guild_id");
        t_user_id = JSONParser.GetDictValUlong(jsonDic,"t_user_id");
    }

}
