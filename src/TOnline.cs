/*
 * Holds one online-match row built from JSON text or from a parsed dictionary. Both routes go
 * through SetParam, and the empty constructor leaves every field at its default.
 */
using System.Collections.Generic;

public class TOnline {
  public ulong id; //		0	bigint(20) unsigned 	  NO	PRI	 	auto_increment	
  public ulong t_user_id_1p; //		0	bigint(20) unsigned 	  NO	MUL	 		
  public ulong t_user_id_2p; //		0	bigint(20) unsigned 	  NO	MUL	 		
  public ulong owner_score;  //   0 bigint(20) unsigned   所有者の失点
  public int room_status;
  public int battle_result;
  public TOnline() { }
  public TOnline(string json) {
      var jsonDic = JSONParser.GetDictJSON(json);
    SetParam(jsonDic);
  }

    public TOnline(Dictionary<string, object> jsonDic)
    {
      SetParam(jsonDic);
  }

    /// <summary>
    /// The ids and owner_score are read as ulong, while room_status and battle_result are read as
    /// int, matching the field types. Each key has the same name as its field.
    /// </summary>
    void SetParam(Dictionary<string, object> jsonDic)
    {
      id = JSONParser.GetDictValUlong(jsonDic, "id");
      t_user_id_1p = JSONParser.GetDictValUlong(jsonDic, "t_user_id_1p");
      t_user_id_2p = JSONParser.GetDictValUlong(jsonDic, "t_user_id_2p");
      owner_score = JSONParser.GetDictValUlong(jsonDic, "owner_score");
      room_status = JSONParser.GetDictValInt(jsonDic, "room_status");
      battle_result = JSONParser.GetDictValInt(jsonDic, "battle_result");
  }
}
