/*
 * Holds one login record from the server. Both the JSON-string constructor and the
 * parsed-dictionary constructor fill every field through SetParam, while the parameterless
 * constructor leaves the fields at their defaults.
 */
using System.Collections.Generic;

public class TLogin {
  public ulong id; //		0	bigint(20) unsigned 	  NO	PRI	 	auto_increment	
  public ulong t_user_id; //		0	bigint(20) unsigned 	  NO	MUL	 		
  public ulong total;  //   0 int(11) unsigned   NO       0       累計ログイン回数
  public ulong count;  //   0 int(11) unsigned   NO       0       連続ログイン回数
  public string login_date;
  public TLogin() {}
  public TLogin(string json){
      var jsonDic = JSONParser.GetDictJSON(json);
    SetParam(jsonDic);
  }

    public TLogin(Dictionary<string, object> jsonDic)
    {
      SetParam(jsonDic);
  }
    /// <summary>
    /// Each field reads the JSON key of the same name. total and count are read as ulong.
    /// </summary>
    void SetParam(Dictionary<string, object> jsonDic)
    {
      id = JSONParser.GetDictValUlong(jsonDic, "id");
      t_user_id = JSONParser.GetDictValUlong(jsonDic, "t_user_id");
      total = JSONParser.GetDictValUlong(jsonDic, "total");
      count = JSONParser.GetDictValUlong(jsonDic, "count");
      login_date = JSONParser.GetDictValString(jsonDic, "login_date");
  }

}
