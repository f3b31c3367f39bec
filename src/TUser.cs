/*
 * Holds the player's account row and derives live AP values from it. Only ap and lastap_date are
 * stored. GetSinceHealTime turns the gap between lastap_date and TimeUtil's current time into
 * seconds. GetNowAp, GetApHealTime, GetApHealTimeMess and GetAPPer all build on that figure,
 * recovering one point per Define.AP_HEAL_TIME seconds. The diamond total and the BP ratio are
 * plain arithmetic on stored fields.
 */
using System.Collections.Generic;
using System;

public class TUser {
  public ulong id; //		0	bigint(20) unsigned 	  NO	PRI	 	auto_increment	
  public string name; //		0	varchar(32)	utf8_general_ci		NO			
  public string hitokoto; //	0	varchar(32)	utf8_general_ci		NO			
  public int level; //		0	tinyint(3) unsigned 	  NO		0		
  public int ap; //		0	smallint(5) unsigned 	  NO		0		
  public int max_ap; //		0	smallint(5) unsigned 	  NO		0		
  public int max_chara; //		0	tinyint(3) unsigned 	  NO	 	16		
  public ulong exp; //		0	mediumint(8) unsigned 	  NO		0		
  public ulong money; //		0	mediumint(8) unsigned 	  YES		0		
  public int status; //		0	tinyint(4) 	  NO		 ステータス ：1通常 2BAN
  public int tutorial; //		0	int(11) unsigned 	  NO		1	 チュートリアル進行状況 1:何もなし 2:報酬受け取りのみ
  public string unique_id; //   NULL   utf8_general_ci   UUID
  public string regdate; //		"0000-00-00 00:00:00" 	 	timestamp 	  NO		0000-00-00 00:00:00		
  public string last_date; //		"0000-00-00 00:00:00"  	 	timestamp 	  NO		0000-00-00 00:00:00		
  public string lastap_date; //		"0000-00-00 00:00:00"  	 	timestamp 	  NO		0000-00-00 00:00:00		
  public ulong t_guild_id; //	0	bigint(20) unsigned NO 0
    public int bp;  //   0  smallint(5)  わんこバーストポイント
    public int max_bp;  //   0  smallint(5)  わんこバーストポイント最大
    public string lastbp_date;  //        time   わんこバーストポイント最終
  public int dia_num;//  IAPダイヤ
  public int free_dia_num;// 無料ダイヤ
  public int rare_coin;//レアメダル
  public string lastdl_date;  //        time   最終ダウンロード
    public ulong gp;  //   ゴールドポイント
  
  public TUser() { }
  public TUser(string json) {
      var jsonDic = JSONParser.GetDictJSON(json);
    SetParam(jsonDic);
  }

    public TUser(Dictionary<string, object> jsonDic)
    {
      SetParam(jsonDic);
  }

    void SetParam(Dictionary<string, object> jsonDic)
    {
      id = JSONParser.GetDictValUlong(jsonDic, "id");
      name = JSONParser.GetDictValString(jsonDic, "name");
      hitokoto = JSONParser.GetDictValString(jsonDic, "hitokoto");
      level = JSONParser.GetDictValInt(jsonDic, "level");
      ap = JSONParser.GetDictValInt(jsonDic, "ap");
      max_ap = JSONParser.GetDictValInt(jsonDic, "max_ap");
      max_chara = JSONParser.GetDictValInt(jsonDic, "max_chara");
      exp = JSONParser.GetDictValUlong(jsonDic, "exp");
      money = JSONParser.GetDictValUlong(jsonDic, "money");
      status = JSONParser.GetDictValInt(jsonDic, "status");
      tutorial = JSONParser.GetDictValInt(jsonDic, "tutorial");
      unique_id = JSONParser.GetDictValString(jsonDic, "unique_id");
      regdate = JSONParser.GetDictValString(jsonDic, "regdate");
      last_date = JSONParser.GetDictValString(jsonDic, "last_date");
      lastap_date = JSONParser.GetDictValString(jsonDic, "lastap_date");
      t_guild_id = JSONParser.GetDictValUlong(jsonDic, "t_guild_id");
      bp = JSONParser.GetDictValInt(jsonDic, "bp");
      max_bp = JSONParser.GetDictValInt(jsonDic, "max_bp");
      lastbp_date = JSONParser.GetDictValString(jsonDic, "lastbp_date");
      dia_num = JSONParser.GetDictValInt(jsonDic, "dia_num");
      free_dia_num = JSONParser.GetDictValInt(jsonDic, "free_dia_num");
      rare_coin = JSONParser.GetDictValInt(jsonDic, "rare_coin");
      lastdl_date = JSONParser.GetDictValString(jsonDic, "lastdl_date");
      gp = JSONParser.GetDictValUlong(jsonDic, "gp");
    }
  /// <summary>
  /// Example with a heal time of 300 s: ap 4, max_ap 10 and 1000 s elapsed give a heal of 3 by
  /// integer division, so 7 AP. A clock earlier than lastap_date makes heal negative, which is
  /// clamped to 0. The result is always held within 0 to max_ap.
  /// </summary>
  public int GetNowAp() {
    int now = GetSinceHealTime();
    int heal = (int) (now / Define.AP_HEAL_TIME);
    if (0 > heal) {
      heal = 0;
    }
    int nowAp = ap + heal;
    if (max_ap < nowAp) {
      nowAp = max_ap;
    }
    if (0 > nowAp) {
      nowAp = 0;
    }
    return nowAp;
  }
  /// <summary>
  /// Returns the seconds until AP is full, or 0 once it is full. With ap 7, max_ap 10, 300 s per
  /// point and 100 s elapsed, the result is 3 * 300 - 100 = 800.
  /// </summary>
  public int GetApHealTime() {
    int apTime = 0;
    if (max_ap == GetNowAp()) {
      return apTime;
    }
    int now = GetSinceHealTime();
    int healAp = max_ap - ap;
    apTime = (healAp * Define.AP_HEAL_TIME) - now;
    return apTime;
  }

  /// <summary>
  /// Uses the same count as GetApHealTime, shown as zero-padded minutes and seconds followed by
  /// Define.STR_AP_HEAL_TIME. For example, 800 s reads "13:20 " and then that text. Returns an
  /// empty string once AP is full.
  /// </summary>
  public string GetApHealTimeMess() {
    string mess = string.Empty;
    if (max_ap == GetNowAp()) {
      return mess;
    }
    int now = GetSinceHealTime();
    int healAp = max_ap - ap;
    int apTime = (healAp * Define.AP_HEAL_TIME) - now;
    int apMin = (int) (apTime / 60);
    int apSec = (int) (apTime % 60);
    mess = string.Format("{0}:{1} "+Define.STR_AP_HEAL_TIME , apMin.ToString("D2"), apSec.ToString("D2"));
    return mess;
  }

  public int GetSinceHealTime() {
    DateTime now = TimeUtil.GetNowDate();
    // DateTime.Parse throws on a null or unreadable lastap_date, so every AP method that goes
    // through this call throws as well.
    DateTime last = DateTime.Parse(this.lastap_date);
    TimeSpan span = now - last;
    // The int cast drops any fractional seconds.
    int time = (int) span.TotalSeconds;
    return time;
  }

  public float GetAPPer() {
    // With max_ap 0, the float division gives NaN or infinity instead of throwing. GetBPPer
    // behaves the same way when max_bp is 0.
    float per = (float) GetNowAp() / (float) max_ap;
    return per;
  }

    public float GetBPPer()
    {
        return (float)bp / (float)max_bp;
    }

    public int GetHaveDiaNum()
    {
        // Paid and free diamonds are counted together.
        return dia_num + free_dia_num;
    }
}
