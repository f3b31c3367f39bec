using System.Collections.Generic;

/// <summary>
/// Running totals of online matches for one user: battles, wins, losses and score.
/// </summary>
public class TOnlineScoreLog {
  public ulong id; //		0	bigint(20) unsigned 	  NO	PRI	 	auto_increment	
  public ulong t_user_id; //		0	bigint(20) unsigned 	  NO	MUL	 		
  public ulong count; //   0 int(10) unsigned   対戦回数累計
  public ulong win; //   0 int(10) unsigned   勝利数累計
  public ulong lose; //   0 int(10) unsigned   敗北数累計
  public ulong score; //		0	int(10) unsigned 	  NO	 - 	 粘土スコア累計
  public TOnlineScoreLog() { }
  public TOnlineScoreLog(string json) {
      var jsonDic = JSONParser.GetDictJSON(json);
    SetParam(jsonDic);
  }

    public TOnlineScoreLog(Dictionary<string, object> jsonDic)
    {
      SetParam(jsonDic);
  }

    /// <summary>
    /// Counters arrive as ulong, so a negative value in the JSON cannot be held in these fields.
    /// </summary>
    void SetParam(Dictionary<string, object> jsonDic)
    {
      id = JSONParser.GetDictValUlong(jsonDic, "id");
      t_user_id = JSONParser.GetDictValUlong(jsonDic, "t_user_id");
      count = JSONParser.GetDictValUlong(jsonDic, "count");
      win = JSONParser.GetDictValUlong(jsonDic, "win");
      lose = JSONParser.GetDictValUlong(jsonDic, "lose");
      score = JSONParser.GetDictValUlong(jsonDic, "score");
  }
}
