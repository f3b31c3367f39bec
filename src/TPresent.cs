using System.Collections.Generic;

/// <summary>
/// Gift waiting in the present box; kind selects how item_id and num are read.
/// </summary>
public class TPresent {
  public ulong id; //		0	bigint(20) unsigned 	  NO	PRI	 	auto_increment	
  public ulong t_user_id; //		0	bigint(20) unsigned 	  NO	MUL	 		
  public int kind; //		0	tinyint(3) unsigned 	  NO		 		
  public int item_id; //		0	int(11) unsigned 	  NO		 		
  public int num; //		0	int(11) unsigned 	  NO		 		
  public string title;  //   NULL  utf8_general_ci YES   NULL    
  public string detail;  //   NULL  utf8_general_ci YES   NULL    
  public string date; //		"0000-00-00 00:00:00"	 	timestamp 	  NO		0000-00-00 00:00:00		
  public TPresent() { }
  public TPresent(string json) {
      var jsonDic = JSONParser.GetDictJSON(json);
    SetParam(jsonDic);
  }

    public TPresent(Dictionary<string, object> jsonDic)
    {
      SetParam(jsonDic);
  }
    /// <summary>
    /// title and detail may be null; date is kept as the server's timestamp string.
    /// </summary>
    void SetParam(Dictionary<string, object> jsonDic)
    {
      id = JSONParser.GetDictValUlong(jsonDic, "id");
      t_user_id = JSONParser.GetDictValUlong(jsonDic, "t_user_id");
      kind = JSONParser.GetDictValInt(jsonDic, "kind");
      item_id = JSONParser.GetDictValInt(jsonDic, "item_id");
      num = JSONParser.GetDictValInt(jsonDic, "num");
      title = JSONParser.GetDictValString(jsonDic, "title");
      detail = JSONParser.GetDictValString(jsonDic, "detail");
      date = JSONParser.GetDictValString(jsonDic, "date");
  }

}
