/*
 * Holds one owned pet's stats. It is filled either from JSON through SetParam or locally from an
 * MPet master record together with a chosen id, owner and level.
 */
using System.Collections.Generic;

public class TPet
{
  public ulong id; //		0	bigint(20) unsigned 	  NO	PRI	 	auto_increment	
  public ulong t_user_id; //		0	bigint(20) unsigned 	  NO	MUL	 		
  public int m_pet_id; //		0	int(11) unsigned 	  NO		 		
  public int level; //		0	smallint(5) unsigned 	  NO		0		
  public int awake; //		0	tinyint(3) unsigned 	  NO		0		
  public int deck; //		0	tinyint(3) unsigned 	  NO		0		
  public int online_deck;
  public int max_level;  //  0 int(11)   最大レベル（覚醒による上限ボーナスも付与）
  public int exp; //	0	tinyint(3) unsigned 	  NO		0		
  public int life; //		0	int(10) unsigned 	  NO		0		
  public int atk; //		0	int(10) unsigned 	  NO		0	パワー時攻撃 初期時はm_pet_atkのmin
  public int skill_atk;
  public TPet() { }
  /// <summary>
  /// For a local build, max_level is fixed at 50, awake starts at mPet.max_awake, and exp and
  /// skill_atk start at 0. life and atk copy the master values. deck and online_deck are never set
  /// here, so they stay 0.
  /// </summary>
  public TPet(MPet mPet, ulong id, ulong t_user_id, int level)
  {
    this.id = id;
    this.t_user_id = t_user_id;
    m_pet_id = mPet.id;
    this.level = level;
    this.max_level = 50;
    this.awake = mPet.max_awake;
    this.exp = 0;
    this.life = mPet.life;
    this.atk = mPet.atk;
    this.skill_atk = 0;
  }

  public TPet(string json){
      var jsonDic = JSONParser.GetDictJSON(json);
    SetParam(jsonDic);
  }

    public TPet(Dictionary<string, object> jsonDic){
      SetParam(jsonDic);
  }
  
    /// <summary>
    /// The JSON route sets all twelve fields, including deck, online_deck and max_level, which the
    /// MPet constructor does not take from its input.
    /// </summary>
    void SetParam(Dictionary<string, object> jsonDic)
    {
      id = JSONParser.GetDictValUlong(jsonDic, "id");
      t_user_id = JSONParser.GetDictValUlong(jsonDic, "t_user_id");
      m_pet_id = JSONParser.GetDictValInt(jsonDic, "m_pet_id");
      level = JSONParser.GetDictValInt(jsonDic, "level");
      awake = JSONParser.GetDictValInt(jsonDic, "awake");
      deck = JSONParser.GetDictValInt(jsonDic, "deck");
      online_deck = JSONParser.GetDictValInt(jsonDic, "online_deck");
      max_level = JSONParser.GetDictValInt(jsonDic, "max_level");
      exp = JSONParser.GetDictValInt(jsonDic, "exp");
      life = JSONParser.GetDictValInt(jsonDic, "life");
      atk = JSONParser.GetDictValInt(jsonDic, "atk");
      skill_atk = JSONParser.GetDictValInt(jsonDic, "skill_atk");
  }
}
