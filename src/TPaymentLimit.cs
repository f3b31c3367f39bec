using System.Collections.Generic;

/// <summary>
/// Per-user spend record tied to one payment limit entry; charges is the amount actually paid.
/// </summary>
public class TPaymentLimit
{
  public ulong id; //		0	bigint(20) unsigned 	  NO	PRI	 	auto_increment	
  public ulong t_user_id; //		0	bigint(20) unsigned 	  NO	MUL	 		
  public int m_payment_limit_id; //		0	int(11) unsigned 	  NO		 		
  public ulong charges; //		0	mediumint(8) unsigned 	  NO		0		実際に支払われた金額
  public string detail; //		      NULL	utf8_general_ci	YES		NULL		
  public TPaymentLimit() { }
  public TPaymentLimit(string json) {
      var jsonDic = JSONParser.GetDictJSON(json);
    SetParam(jsonDic);
  }

    public TPaymentLimit(Dictionary<string, object> jsonDic)
    {
      SetParam(jsonDic);
  }

    /// <summary>
    /// detail may be null in the table, so callers should expect a null or empty string.
    /// </summary>
    void SetParam(Dictionary<string, object> jsonDic)
    {
      id = JSONParser.GetDictValUlong(jsonDic, "id");
      t_user_id = JSONParser.GetDictValUlong(jsonDic, "t_user_id");
      m_payment_limit_id = JSONParser.GetDictValInt(jsonDic, "m_payment_limit_id");
      charges = JSONParser.GetDictValUlong(jsonDic, "charges");
      detail = JSONParser.GetDictValString(jsonDic, "detail");
  }
}
