/*
 * Holds one reward-count row for a user, built from JSON text or from a parsed dictionary through
 * SetParam.
 */
using System.Collections.Generic;

public class TReward {
  public ulong id;  //   0   NO PRI auto_increment 
  public ulong t_user_id; //		0	bigint(20) unsigned 	  NO	
  public string m_reward_kind;  //    NULL   
  public int count; // 	0 int(10) unsigned  NO   0   
  public TReward() { }
  public TReward(string json) {
      var jsonDic = JSONParser.GetDictJSON(json);
    SetParam(jsonDic);
  }

    public TReward(Dictionary<string, object> jsonDic)
    {
      SetParam(jsonDic);
  }

    /// <summary>
    /// m_reward_kind is read as a string, not a number, and count is read as int. id and t_user_id
    /// are read as ulong.
    /// </summary>
    void SetParam(Dictionary<string, object> jsonDic)
    {
      id = JSONParser.GetDictValUlong(jsonDic, "id");
      t_user_id = JSONParser.GetDictValUlong(jsonDic, "t_user_id");
      m_reward_kind = JSONParser.GetDictValString(jsonDic, "m_reward_kind");
      count = JSONParser.GetDictValInt(jsonDic, "count");
  }

}
