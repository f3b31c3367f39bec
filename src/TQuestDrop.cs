using System.Collections.Generic;

/// <summary>
/// Drop result of one quest run, including money actually gained and the battle outcome 0 lost, 1
/// ran through, 2 fully cleared.
/// </summary>
public class TQuestDrop {
  public ulong id;// 0 bigint(20) unsigned NO  PRI   auto_increment 
  public ulong t_user_id; //	0	bigint(20) unsigned 	  NO	MUL
  public ulong t_quest_id; //		0	bigint(20) unsigned 	  NO	MUL	 		
  public int tresure_num;  //   0 int(10) unsigned  NO 
  public ulong money;  //   0 mediumint(8) unsigned   NO   0   実際に獲得した銭貨の量（査定用）
  public int battle_status;// int(11)   NO       バトルの獲得状況 0:敗北 1:走破 2:踏破
  public TQuestDrop() { }
  public TQuestDrop(string json) {
      var jsonDic = JSONParser.GetDictJSON(json);
    SetParam(jsonDic);
  }

    public TQuestDrop(Dictionary<string, object> jsonDic)
    {
      SetParam(jsonDic);
  }

    /// <summary>
    /// t_quest_id points at the TQuest row for this run, not at the quest master id.
    /// </summary>
    void SetParam(Dictionary<string, object> jsonDic)
    {
      id = JSONParser.GetDictValUlong(jsonDic, "id");
      t_user_id = JSONParser.GetDictValUlong(jsonDic, "t_user_id");
      t_quest_id = JSONParser.GetDictValUlong(jsonDic, "t_quest_id");
      tresure_num = JSONParser.GetDictValInt(jsonDic, "tresure_num");
      money = JSONParser.GetDictValUlong(jsonDic, "money");
      battle_status = JSONParser.GetDictValInt(jsonDic, "battle_status");
  }
}
