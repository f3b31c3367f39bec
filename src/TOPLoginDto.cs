/*
 * Turns the login response into ready-to-use objects. SetCommonResult reads the shared result
 * fields, and then JSONParser.GetDictList builds each master and user list from its Define key.
 * Single records such as tUser, tLogin and tOnlineScoreLog come from nested dictionaries. The
 * one-argument constructor stops early on any error except forced maintenance, which leaves the
 * initial empty lists in place. The two-argument constructor fills only the master lists.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Extends CommonResultDto, whose SetCommonResult and errorCode drive the early-exit check in the
/// constructor.
/// </summary>
public class TOPLoginDto : CommonResultDto
{
    public TUser tUser; 
    public TLogin tLogin;
    public TOnlineScoreLog tOnlineScoreLog;
    public TPresent tPresent;
    /// <summary>
    /// Starts at 0 and keeps that value when the constructor returns early on an error.
    /// </summary>
    public int loginResult = 0;
    

	/// <summary>
	/// Each list starts empty so callers can iterate it even when the constructor exits before
	/// parsing.
	/// </summary>
	public List<MDownloadContents> mDownloadContentsList = new List<MDownloadContents>();
	public List<MUserStatus> mUserStatusList = new List<MUserStatus>();
	public List<MRare> mRareList = new List<MRare>();
	public List<MCharaAwake> mCharaAwakeList = new List<MCharaAwake>();
	public List<MChara> mCharaList = new List<MChara>();
	public List<MEnemy> mEnemyList = new List<MEnemy>();
	public List<MPet> mPetList = new List<MPet>();
	public List<MEvolution> mEvolutionList = new List<MEvolution>();
	public List<MRecipient> mRecipientList = new List<MRecipient>();
	public List<MCharaStatus> mCharaStatusList = new List<MCharaStatus>();
	public List<MStage> mStageList = new List<MStage>();
	public List<MQuest> mQuestList = new List<MQuest>();
	public List<MRush> mRushList = new List<MRush>();
	public List<MSp> mSpList = new List<MSp>();
	public List<MItem> mItemList = new List<MItem>();
	public List<MAccessories> mAccessoriesList = new List<MAccessories>();
    public List<MBanner> mBannerList = new List<MBanner>();
    public List<MWaitMessge> mWaitMessgeList = new List<MWaitMessge>();
    public List<MSkill> mSkillList = new List<MSkill>();
    public List<MReward> mRewardList = new List<MReward>();
    public List<MRewardPresent> mRewardPresentList = new List<MRewardPresent>();

	/// <summary>
	/// These are the user-owned records. The leader lists reuse TChara to carry the display fields
	/// username, userlv, life, atk and skill_atk.
	/// </summary>
	public List<TChara> tCharaList = new List<TChara>();
	public List<TDeck> tDeckList = new List<TDeck>();
    public List<TQuest> tQuestList = new List<TQuest>();
	public List<TPet> tPetList = new List<TPet>();
	public List<TAccessories> tAccessoriesList = new List<TAccessories>();
	public List<TItem> tItemList = new List<TItem>();
	public List<TChara> tHelpLeaderList = new List<TChara>();
	public List<TChara> tOtherLeaderList = new List<TChara>();
	public List<TChara> tGuildLeaderList = new List<TChara>();
    public List<TReward> tRewardList = new List<TReward>();
    public List<TPresent> tPresentList = new List<TPresent>();
    public List<TUserLog> tUserLogList = new List<TUserLog>();

    /// <summary>
    /// Parses the JSON into dataDic for the lists and passes the raw string separately to
    /// SetCommonResult.
    /// </summary>
    public TOPLoginDto(string json)
    {
        Dictionary<string, object> dataDic = JSONParser.GetDictJSON(json);
        SetCommonResult(json);

        // エラーがある場合は強制メンテ(errorCode=900006)以外は、これ以降処理しない。
        if (errorCode != 0)
        {
            // 強制メンテ判定用処理（errorCodeは値を見て判断するので、ここで0にしておく)
            if (errorCode == 900006)
            {
                errorCode = 0;
            }
            else
            {
                // 強制メンテ以外はこれ以降処理しない
                return;
            }
        }

        // The master lists are read first, with the same keys and order as the two-argument
        // constructor, so a new master table must be added in both places.
        mDownloadContentsList = JSONParser.GetDictList<MDownloadContents>(dataDic, Define.RESULT_KEY_M_DOWNLOAD_CONTENTS);
        mUserStatusList = JSONParser.GetDictList<MUserStatus>(dataDic, Define.RESULT_KEY_M_USER_STATUS);
        mRareList = JSONParser.GetDictList<MRare>(dataDic, Define.RESULT_KEY_M_RARE);
        mCharaAwakeList = JSONParser.GetDictList<MCharaAwake>(dataDic, Define.RESULT_KEY_M_CHARA_AWAKE);
        mCharaList = JSONParser.GetDictList<MChara>(dataDic, Define.RESULT_KEY_M_CHARA);
        mEnemyList = JSONParser.GetDictList<MEnemy>(dataDic, Define.RESULT_KEY_M_ENEMY);
        mPetList = JSONParser.GetDictList<MPet>(dataDic, Define.RESULT_KEY_M_PET);
        mEvolutionList = JSONParser.GetDictList<MEvolution>(dataDic, Define.RESULT_KEY_M_EVOLUTION);
        mRecipientList = JSONParser.GetDictList<MRecipient>(dataDic, Define.RESULT_KEY_M_RECIPIENT);
        mCharaStatusList = JSONParser.GetDictList<MCharaStatus>(dataDic, Define.RESULT_KEY_M_CHARA_STATUS);
        mStageList = JSONParser.GetDictList<MStage>(dataDic, Define.RESULT_KEY_M_STAGE);
        mQuestList = JSONParser.GetDictList<MQuest>(dataDic, Define.RESULT_KEY_M_QUEST);
        mRushList = JSONParser.GetDictList<MRush>(dataDic, Define.RESULT_KEY_M_RUSH);
        mSpList = JSONParser.GetDictList<MSp>(dataDic, Define.RESULT_KEY_M_SP);
        mItemList = JSONParser.GetDictList<MItem>(dataDic, Define.RESULT_KEY_M_ITEM);
        mAccessoriesList = JSONParser.GetDictList<MAccessories>(dataDic, Define.RESULT_KEY_M_ACCESSORIES);
        mBannerList = JSONParser.GetDictList<MBanner>(dataDic, Define.RESULT_KEY_M_BANNER);
        mWaitMessgeList = JSONParser.GetDictList<MWaitMessge>(dataDic, Define.RESULT_KEY_M_WAIT_MESSAGE);
        mSkillList = JSONParser.GetDictList<MSkill>(dataDic, Define.RESULT_KEY_M_SKILL);
        mRewardList = JSONParser.GetDictList<MReward>(dataDic, Define.RESULT_KEY_M_REWARD);
        mRewardPresentList = JSONParser.GetDictList<MRewardPresent>(dataDic, Define.RESULT_KEY_M_REWARD_PRESENT);

        // tUser, tLogin and tOnlineScoreLog are built one record each from nested dictionaries via
        // GetDictValDic, rather than from lists.
        tUser = new TUser(JSONParser.GetDictValDic(dataDic, Define.RESULT_KEY_T_USER));
        tCharaList = JSONParser.GetDictList<TChara>(dataDic, Define.RESULT_KEY_T_CHARA);
        tDeckList = JSONParser.GetDictList<TDeck>(dataDic, Define.RESULT_KEY_T_DECK);
        tQuestList = JSONParser.GetDictList<TQuest>(dataDic, Define.RESULT_KEY_T_QUEST);
        tPetList = JSONParser.GetDictList<TPet>(dataDic, Define.RESULT_KEY_T_PET);
        tAccessoriesList = JSONParser.GetDictList<TAccessories>(dataDic, Define.RESULT_KEY_T_ACCESSORIES);
        tItemList = JSONParser.GetDictList<TItem>(dataDic, Define.RESULT_KEY_T_ITEM);
        tLogin = new TLogin(JSONParser.GetDictValDic(dataDic, Define.RESULT_KEY_T_LOGIN));
        tOnlineScoreLog = new TOnlineScoreLog(JSONParser.GetDictValDic(dataDic, Define.RESULT_KEY_T_ONLINE_SCORE_LOG));
        tRewardList = JSONParser.GetDictList<TReward>(dataDic, Define.RESULT_KEY_T_REWARD);
        // tPresentList is replaced only when GetDictList returns non-null, so a null result keeps
        // the empty initial list. The other lists take the result as returned.
        if (JSONParser.GetDictList<TPresent>(dataDic, Define.RESULT_KEY_T_PRESENT) != null)
        {
            tPresentList = JSONParser.GetDictList<TPresent>(dataDic, Define.RESULT_KEY_T_PRESENT);
        }
        // Help and other-user leaders are parsed as TChara, so SetParam also fills their
        // party-display fields.
        tHelpLeaderList = JSONParser.GetDictList<TChara>(dataDic, Define.RESULT_KEY_T_HELP_LEADER);
        tOtherLeaderList = JSONParser.GetDictList<TChara>(dataDic, Define.RESULT_KEY_T_OTHER_LEADER);

        // loginResult is read last and is kept separate from errorCode.
        loginResult = JSONParser.GetDictValInt(dataDic, Define.RESULT_KEY_LOGIN_RESULT);
        
    }

    /// <summary>
    /// The master flag is never read and only selects this overload. This overload fills the master
    /// lists without checking errorCode, so the user fields stay null or empty.
    /// </summary>
    public TOPLoginDto(string json, bool master)
    {
        Dictionary<string, object> dataDic = JSONParser.GetDictJSON(json);
        SetCommonResult(json);

        // Uses the same keys and order as the master block in the one-argument constructor.
        mDownloadContentsList = JSONParser.GetDictList<MDownloadContents>(dataDic, Define.RESULT_KEY_M_DOWNLOAD_CONTENTS);
        mUserStatusList = JSONParser.GetDictList<MUserStatus>(dataDic, Define.RESULT_KEY_M_USER_STATUS);
        mRareList = JSONParser.GetDictList<MRare>(dataDic, Define.RESULT_KEY_M_RARE);
        mCharaAwakeList = JSONParser.GetDictList<MCharaAwake>(dataDic, Define.RESULT_KEY_M_CHARA_AWAKE);
        mCharaList = JSONParser.GetDictList<MChara>(dataDic, Define.RESULT_KEY_M_CHARA);
        mEnemyList = JSONParser.GetDictList<MEnemy>(dataDic, Define.RESULT_KEY_M_ENEMY);
        mPetList = JSONParser.GetDictList<MPet>(dataDic, Define.RESULT_KEY_M_PET);
        mEvolutionList = JSONParser.GetDictList<MEvolution>(dataDic, Define.RESULT_KEY_M_EVOLUTION);
        mRecipientList = JSONParser.GetDictList<MRecipient>(dataDic, Define.RESULT_KEY_M_RECIPIENT);
        mCharaStatusList = JSONParser.GetDictList<MCharaStatus>(dataDic, Define.RESULT_KEY_M_CHARA_STATUS);
        mStageList = JSONParser.GetDictList<MStage>(dataDic, Define.RESULT_KEY_M_STAGE);
        mQuestList = JSONParser.GetDictList<MQuest>(dataDic, Define.RESULT_KEY_M_QUEST);
        mRushList = JSONParser.GetDictList<MRush>(dataDic, Define.RESULT_KEY_M_RUSH);
        mSpList = JSONParser.GetDictList<MSp>(dataDic, Define.RESULT_KEY_M_SP);
        mItemList = JSONParser.GetDictList<MItem>(dataDic, Define.RESULT_KEY_M_ITEM);
        mAccessoriesList = JSONParser.GetDictList<MAccessories>(dataDic, Define.RESULT_KEY_M_ACCESSORIES);
        mBannerList = JSONParser.GetDictList<MBanner>(dataDic, Define.RESULT_KEY_M_BANNER);
        mWaitMessgeList = JSONParser.GetDictList<MWaitMessge>(dataDic, Define.RESULT_KEY_M_WAIT_MESSAGE);
        mSkillList = JSONParser.GetDictList<MSkill>(dataDic, Define.RESULT_KEY_M_SKILL);
        mRewardList = JSONParser.GetDictList<MReward>(dataDic, Define.RESULT_KEY_M_REWARD);
        mRewardPresentList = JSONParser.GetDictList<MRewardPresent>(dataDic, Define.RESULT_KEY_M_REWARD_PRESENT);
    }
}
