using System.Collections.Generic;

/// <summary>
/// Purchase receipt; pay_status 0 means not yet settled and 1 means settled.
/// </summary>
public class TRecipt
{
  public ulong id; //		0	bigint(20) unsigned 	  NO	PRI	 	auto_increment	
  public ulong t_user_id; //		0	bigint(20) unsigned 	  NO	MUL	 		
  public string product_id;  //  NULL  utf8_general_ci YES   NULL		
  public string payload; //   utf8_general_ci     の購入情報（charges, packageIDをくみあわせ）
  public string payment_id;  //    支払いID（支払い会社によって形式が違う）
  public ulong equip_t_chara_id; // bigint(20)  キャラ購入だった場合の装備させるキャラのt_id
  public int num;  
  public int price;  //    0   価格 (charges)
  public int pay_status; //		0	int(11) unsigned 	  NO		 	支払い状況  0:未決済 1:決済済み		

  public TRecipt() { }
  public TRecipt(string json) {
      var jsonDic = JSONParser.GetDictJSON(json);
    SetParam(jsonDic);
  }

    public TRecipt(Dictionary<string, object> jsonDic)
    {
      SetParam(jsonDic);
  }

    /// <summary>
    /// equip_t_chara_id is never read here, so it stays 0 after parsing even for a character
    /// purchase.
    /// </summary>
    void SetParam(Dictionary<string, object> jsonDic)
    {
      id = JSONParser.GetDictValUlong(jsonDic, "id");
      t_user_id = JSONParser.GetDictValUlong(jsonDic, "t_user_id");
      product_id = JSONParser.GetDictValString(jsonDic, "product_id");
      payload = JSONParser.GetDictValString(jsonDic, "payload");
      payment_id = JSONParser.GetDictValString(jsonDic, "payment_id");
      num = JSONParser.GetDictValInt(jsonDic, "num");
      price = JSONParser.GetDictValInt(jsonDic, "price");
      pay_status = JSONParser.GetDictValInt(jsonDic, "pay_status");
  }
}
