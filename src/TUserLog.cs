/*
 * Holds one user log entry, with a free-text detail and a date string, built from JSON text or
 * from a parsed dictionary.
 */
using System.Collections.Generic;

public class TUserLog {
  public ulong id; //		0	bigint(20) unsigned 	  NO	PRI	 	auto_increment	
  public ulong t_user_id; //		0	bigint(20) unsigned 	  NO	MUL	 		
  public string detail; 	 //	NULL	utf8_general_ci	YES		NULL		
  public string date; //		"0000-00-00 00:00:00"	 	timestamp 	  NO		0000-00-00 00:00:00		
  public TUserLog() { }
  public TUserLog(string json) {
      var jsonDic = JSONParser.GetDictJSON(json);
    SetParam(jsonDic);
  }

    public TUserLog(Dictionary<string, object> jsonDic)
    {
      SetParam(jsonDic);
  }

    /// <summary>
    /// All four fields read keys named like the fields. date is kept as a string and is not parsed.
    /// </summary>
    void SetParam(Dictionary<string, object> jsonDic)
    {
      id = JSONParser.GetDictValUlong(jsonDic, "id");
      t_user_id = JSONParser.GetDictValUlong(jsonDic, "t_user_id");
      detail = JSONParser.GetDictValString(jsonDic, "detail");
      date = JSONParser.GetDictValString(jsonDic, "date");
  }
}
