using System.Collections.Generic;

/// <summary>
/// Per-user progress on one quest: attempts, stars cleared, best rank and the reward flag.
/// </summary>
public class TQuest {
  public ulong id; //		0	bigint(20) unsigned 	  NO	PRI	 	auto_increment	
  public ulong t_user_id; //		0	bigint(20) unsigned 	  NO	MUL	 		
  public int m_quest_id; //		0	bigint(20) unsigned 	  NO	MUL	 				
  public int count; //   0 int(10) unsigned  NO		
  public int clear_count; //   0 tinyint(4)    クリア数 星の数
  public int clear_rank; //		0	int(10) unsigned 	  NO	 		
  public int get_reward; //   0 tinyint(1)  NO   0
  public TQuest() { }
  public TQuest(string json) {
      var jsonDic = JSONParser.GetDictJSON(json);
    SetParam(jsonDic);
  }

    public TQuest(Dictionary<string, object> jsonDic)
    {
      SetParam(jsonDic);
  }

    /// <summary>
    /// get_reward is a 0/1 flag stored as an int.
    /// </summary>
    void SetParam(Dictionary<string, object> jsonDic)
    {
      id = JSONParser.GetDictValUlong(jsonDic, "id");
      t_user_id = JSONParser.GetDictValUlong(jsonDic, "t_user_id");
      m_quest_id = JSONParser.GetDictValInt(jsonDic, "m_quest_id");
      clear_count = JSONParser.GetDictValInt(jsonDic, "clear_count");
      clear_rank = JSONParser.GetDictValInt(jsonDic, "clear_rank");
      count = JSONParser.GetDictValInt(jsonDic, "count");
      get_reward = JSONParser.GetDictValInt(jsonDic, "get_reward");
  }

}
