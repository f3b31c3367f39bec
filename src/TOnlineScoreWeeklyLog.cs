using System.Collections.Generic;

/// <summary>
/// Same totals as the all-time score log, but kept per week number.
/// </summary>
public class TOnlineScoreWeeklyLog {
  public ulong id; //		0	bigint(20) unsigned 	  NO	PRI	 	auto_increment	
  public ulong t_user_id; //		0	bigint(20) unsigned 	  NO	MUL	 		
  public int week;  //   0 int(11) unsigned   NO       0
  public ulong count; //   0 int(10) unsigned  対戦回数累計
  public ulong win; //   0 int(10) unsigned  勝利数累計
  public ulong lose; //   0 int(10) unsigned  敗北数累計
  public ulong score; //		0	int(10) unsigned 	  NO	 - 	 粘土スコア累計
  public TOnlineScoreWeeklyLog() { }
  public TOnlineScoreWeeklyLog(string json) {
      var jsonDic = JSONParser.GetDictJSON(json);
    SetParam(jsonDic);
  }

    public TOnlineScoreWeeklyLog(Dictionary<string, object> jsonDic)
    {
      SetParam(jsonDic);
  }

    /// <summary>
    /// week is read as int while the other counters are ulong, so sorting or comparing weeks uses
    /// signed values.
    /// </summary>
    void SetParam(Dictionary<string, object> jsonDic)
    {
      id = JSONParser.GetDictValUlong(jsonDic, "id");
      t_user_id = JSONParser.GetDictValUlong(jsonDic, "t_user_id");
      week = JSONParser.GetDictValInt(jsonDic, "week");
      count = JSONParser.GetDictValUlong(jsonDic, "count");
      win = JSONParser.GetDictValUlong(jsonDic, "win");
      lose = JSONParser.GetDictValUlong(jsonDic, "lose");
      score = JSONParser.GetDictValUlong(jsonDic, "score");
  }
}
