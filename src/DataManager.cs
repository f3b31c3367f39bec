/*
 * Holds the game's session state and gives lookups over the login payload and the gacha payload,
 * as one MonoBehaviour that lives across scene loads. Most getters and setters read or replace
 * lists inside loginDto, and the gacha lookups read gachaDataDto. None of these accessors checks
 * for null, so SetLogin must run before any loginDto-based call. Separate reset methods clear
 * different groups of fields: BattleInit clears battle results, ResetTOnline clears opponent data,
 * and InitData clears quest selection. The character, pet and accessory views are rebuilt on each
 * call and ordered by the sort_type fields, which Awake loads from PlayerPrefs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The class is reached through NHSingletonMonoBehaviour&lt;DataManager&gt;.Instance, and Awake
/// enforces that. Its public fields are shared state that other screens read and write directly.
/// </summary>
public class DataManager : NHSingletonMonoBehaviour<DataManager>
{
	/// <summary>
	/// 読み込み中フラグ.
	/// </summary>
	public	bool		isLoading;

	/// <summary>
	/// ログインDto.
	/// </summary>
	public	TOPLoginDto		loginDto;

	/// <summary>
	/// ガチャデータDto.
	/// </summary>
	public	GachaDataDto	gachaDataDto;

	/// <summary>
	/// プロフィールで表示するユーザーID.
	/// </summary>
	[NonSerialized]
	public ulong profile_user_id;

	/// <summary>
	/// ログイン結果.
	/// メンテナンスチェック用.
	/// </summary>
	[NonSerialized]
	public int login_result = 0;

	/// <summary>
	/// ガチャUIを開いたときにピックアップデータが何番目だったかを保持しておく
	/// </summary>
	[NonSerialized]
	public int gacha_pickup_index = 0;
	
	/// <summary>
	/// パワーアップ対象ユニット
	/// </summary>
	public	ulong		mPowerUpCharaId = 0L;

	/// <summary>
	/// パワーアップするかどうかを判定する
	/// </summary>
	public	bool		mIsPowerUp		= false;

	/// <summary>
	/// 進化するかどうかを判定する
	/// </summary>
	public	bool		mIsEvol		= false;

	/// <summary>
	/// 装備するフキダシでの装備枠をここで持っておく
	/// </summary>
	public	int			mEquipNumber = 0;
	public	ulong		mEquipBeforeId = 0L;

	/// <summary>
	/// フレンドヘルプ.
	/// </summary>
	public	PChara		mHelpChara	= null;

	/// <summary>
	/// Chooses the comparer in GetPCharaList: 0 level, 1 atk, 2 life, 3 and 4 the two rarity
	/// orders. Any other value leaves the list in stored order. Awake loads it from PlayerPrefs.
	/// </summary>
	public	int			sort_type_chara		= 0;
	/// <summary>
	/// Chooses the comparer in GetPPetList: 0 level, 1 atk, 2 life. Any other value leaves the pets
	/// in stored order.
	/// </summary>
	public	int			sort_type_pet		= 0;
	/// <summary>
	/// Chooses the bucket order in GetPAccessoriesList for values 0 to 2. Any other value makes
	/// that method return an empty list.
	/// </summary>
	public	int			sort_type_accessory	= 0;

	/// <summary>
	/// 現在選択されているクエスト.
	/// </summary>
	public	PQuest		nowPQuest			= null;

	/// <summary>
	/// 現在選んでいるステージID(クエストID)
	/// </summary>
	[NonSerialized]
	public int now_m_quest_id = -1;

	/// <summary>
	/// 現在選んでいるトレジャーステージID(クエストID)
	/// </summary>
	[NonSerialized]
	public int now_treasure_quest_id = -1;

	/// <summary>
	/// 現在選んでいる難易度ID
	/// </summary>
	[NonSerialized]
	public int now_diff_type = -1;

	/// <summary>
	/// Filled by SetTresureRewordList and set back to null by BattleInit, so after a reset readers
	/// must expect null.
	/// </summary>
	public	List<GetReward>		tresureRewordList;		// クエスト終了時に表示する情報　お宝
	public	List<GetReward>		areaRewordList;			// クエスト終了時に表示する情報　エリア

	/// <summary>
	/// CStageManager.GoNextQuest() 内で次に遷移するクエストで難易度UIで表示されるようにするための変数
	/// </summary>
	public int ret_next_diff;

	/// <summary>
	/// 戻り報酬
	/// </summary>
	[NonSerialized]
	public List<GetReward> gacha_result_list = new List<GetReward>();


	/// <summary>
	/// Replaced by SetTQuestDrop and cleared by BattleInit together with the other per-battle
	/// results.
	/// </summary>
	public TQuestDrop tQuestDrop;

	/// <summary>
	/// クエスト結果.
	/// </summary>
	public	Result		questResult;

	/// <summary>
	/// 戦闘勝利結果.
	/// </summary>
	public	BattleWinDto	battleWinDto;

	/// <summary>
	/// 戦闘敗北結果.
	/// </summary>
	public	BattleLoseDto	battleLoseDto;

	/// <summary>
	/// 必殺のスパインは描画によるカクつきがひどいので、負荷軽減用の意味合いもかねて画面が切り替わる瞬間に非表示/表示を切り替える
	/// </summary>
	public bool mSpineDetailVisible = true;

	/// <summary>
	/// 現在表示しているスコアアタック / 真・D・イベントステージ
	/// </summary>
	public Scene mScene = new Scene();

	/// <summary>
	/// バトル画面右上にあるタイムの進行を停止するステージか否か true:デフォルト時間進行無し, false:デフォルト時間進行あり
	/// </summary>
	public bool is_debug_stop_time = true;

	/// <summary>
	/// Drops the previous battle's drop, result, win/lose payloads and reward lists, so the next
	/// battle cannot show stale values. Call it before a new battle starts.
	/// </summary>
	public void BattleInit()
	{
		tQuestDrop = null;
		questResult = null;
		battleWinDto = null;
		battleLoseDto = null;

		tresureRewordList = null;
		areaRewordList = null;

		// Runs after the references above are nulled, so assets that only those objects held can
		// be freed. Unity performs the unload asynchronously, and this method does not wait for
		// it.
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// デバックトレジャーステージID
	/// </summary>
	public int debug_tresure_stage_id = -1;

	
	/// <summary>
	/// 対戦相手.
	/// </summary>
	public TOnline tOnline;

	/// <summary>
	/// サーバーの人数.
	/// 1:空いてる ⇔ 2:混んでる ⇔ 3:たくさんの人がいます.
	/// </summary>
	public int player_num;


	/// <summary>
	/// Set by SetOtherDto and nulled by ResetTOnline together with tOnline.
	/// </summary>
	public OtherDto otherDto;

	public bool isMatching;

	/// <summary>
	/// Assigned in Awake from a PrimeAndroidManager component on the same GameObject. It stays null
	/// if that component is absent.
	/// </summary>
	public AbsPrimeManager primeManager;

	public bool isPopup;

	public bool isMenu;

	public bool isTopWnd;

	public string takeoverPass;

	public bool isPlayShopBgm = true; //ショップのBGM再生するか true: する、 false: しない

    public bool isSignInChk;

    /// <summary>
    /// Singleton guard: a duplicate instance removes only this component, not its GameObject, and
    /// stops. The surviving instance is kept across scene loads and resets its session fields.
    /// </summary>
    public void Awake()
	{
		// Comparing against Instance keeps exactly one live DataManager. Without the return, a
		// duplicate would reload preferences and clear gachaDataDto on the shared instance.
		if (this != NHSingletonMonoBehaviour<DataManager>.Instance)
		{
			Destroy(this);
			return;
		}

		DontDestroyOnLoad(gameObject);

		// When the device does not allow autorotation, orientation is forced to landscape.
		// Otherwise the current setting is left alone.
		bool auto = AndroidRotationLockUtil.AllowAutorotation();
		if (!auto)
		{
			Screen.orientation = ScreenOrientation.Landscape;
		}

		mPowerUpCharaId	= 0L;
		mHelpChara      = null;

		login_result = 0;

		// The three sort choices persist in PlayerPrefs and are read once here. Later changes to
		// these fields affect only the lists built after the change.
		sort_type_chara			= PlayerPrefsUtil.LoadInt(Define.PREFS_KEY_SORT_TYPE_CHARA);
		sort_type_pet			= PlayerPrefsUtil.LoadInt(Define.PREFS_KEY_SORT_TYPE_PET);
		sort_type_accessory		= PlayerPrefsUtil.LoadInt(Define.PREFS_KEY_SORT_TYPE_ACCESSORY);

		// Clears gacha data on start. GetMGacha, GetMGachaDataList and GetMRareCoinShop
		// dereference it, so they throw NullReferenceException until new gacha data is assigned.
		NHSingletonMonoBehaviour<DataManager>.Instance.gachaDataDto = null;

		primeManager = GetComponent<PrimeAndroidManager>();
	}

	/// <summary>
	/// Resets the quest selection to the -1 "none selected" value and resets the profile id, login
	/// result and shop BGM flag. loginDto and the battle results are left alone.
	/// </summary>
	public void InitData()
	{
		now_m_quest_id = -1;
		now_treasure_quest_id = -1;
		now_diff_type = -1;
		
		profile_user_id = 0L;
		login_result = 0;
		isPlayShopBgm = true;
	}

	/// <summary>
	/// アプリからアンインストールしたりしたとき用
	/// </summary>
	public void InitUserData()
	{
		// Deletes the stored identity keys first, then the tutorial flag, the sixteen comic keys
		// and the per-character keys. InitData runs last, so the in-memory selection also returns
		// to defaults.
		PlayerPrefsUtil.Delete(Define.PREFS_KEY_USER_ID);
		PlayerPrefsUtil.Delete(Define.PREFS_KEY_USER_NAME);
		PlayerPrefsUtil.Delete(Define.PREFS_KEY_TERMINAL_ID);
		
		PlayerPrefsUtil.Delete(Define.PREFS_KEY_TUTORIAL_FINISH);
		PlayerPrefsUtil.Delete(Define.PREFS_KEY_COMIC_1);
		PlayerPrefsUtil.Delete(Define.PREFS_KEY_COMIC_2);
		PlayerPrefsUtil.Delete(Define.PREFS_KEY_COMIC_3);
		PlayerPrefsUtil.Delete(Define.PREFS_KEY_COMIC_4);
		PlayerPrefsUtil.Delete(Define.PREFS_KEY_COMIC_5);
		PlayerPrefsUtil.Delete(Define.PREFS_KEY_COMIC_6);
		PlayerPrefsUtil.Delete(Define.PREFS_KEY_COMIC_7);
		PlayerPrefsUtil.Delete(Define.PREFS_KEY_COMIC_8);
		PlayerPrefsUtil.Delete(Define.PREFS_KEY_COMIC_9);
		PlayerPrefsUtil.Delete(Define.PREFS_KEY_COMIC_10);
		PlayerPrefsUtil.Delete(Define.PREFS_KEY_COMIC_11);
		PlayerPrefsUtil.Delete(Define.PREFS_KEY_COMIC_12);
		PlayerPrefsUtil.Delete(Define.PREFS_KEY_COMIC_13);
		PlayerPrefsUtil.Delete(Define.PREFS_KEY_COMIC_14);
		PlayerPrefsUtil.Delete(Define.PREFS_KEY_COMIC_15);
		PlayerPrefsUtil.Delete(Define.PREFS_KEY_COMIC_16);

		// Covers keys "m_chara_id_1" through "m_chara_id_109" inclusive. A key with a higher
		// suffix is not removed.
		for (var i = 1; i <= 109; i++)
		{
			PlayerPrefsUtil.Delete("m_chara_id_" + i);
		}

		InitData();
	}

	/// <summary>
	/// Replaces the whole payload. Every later SetT... call writes into this object, so those calls
	/// must come after it.
	/// </summary>
	public void SetLogin(TOPLoginDto loginDto)
	{
		this.loginDto = loginDto;
	}

	public void SetDeckList(List<TDeck> tDeckDto)
	{
		loginDto.tDeckList = tDeckDto;
	}

	/// <summary>
	/// Finds the deck by deck_no and fills the five slots from t_chara_id[0] to [4]. The first id
	/// also becomes the leader. A missing deck gives NullReferenceException, and a list shorter
	/// than five gives ArgumentOutOfRangeException.
	/// </summary>
	public void SetDeck(int deck_no, List<ulong> t_chara_id)
	{
		TDeck tDeck = loginDto.tDeckList.Find(x => x.deck_no == deck_no);
		
		tDeck.t_leader_chara_id	= t_chara_id[0];
		tDeck.t_chara_id_1	= t_chara_id[0];
		tDeck.t_chara_id_2	= t_chara_id[1];
		tDeck.t_chara_id_3	= t_chara_id[2];
		tDeck.t_chara_id_4	= t_chara_id[3];
		tDeck.t_chara_id_5	= t_chara_id[4];
	}

	/// <summary>
	/// バナーリストをセットします.
	/// </summary>
	/// <param name="mBannerList">バナーリスト.</param>
	public void SetMBannerList(List<MBanner> mBannerList)
	{
		loginDto.mBannerList = mBannerList;
	}

	/// <summary>
	/// キャラリストをセットします.
	/// </summary>
	/// <param name="tCharaList">キャラリスト.</param>
	public void SetTCharaList(List<TChara> tCharaList)
	{
		loginDto.tCharaList = tCharaList;
	}

	/// <summary>
	/// フキダシをセットします.
	/// </summary>
	/// <param name="tList">フキダシリスト.</param>
	public void SetTPetList(List<TPet> tList)
	{
		loginDto.tPetList = tList;
	}

	/// <summary>
	/// アイテム（かけら）をセットします.
	/// </summary>
	/// <param name="tList">アイテムリスト.</param>
	public void SetTItemList(List<TItem> tList)
	{
		loginDto.tItemList = tList;
	}

	/// <summary>
	/// アクセサリーをセットします.
	/// </summary>
	/// <param name="tList">アクセリストセット.</param>
	public void SetTAccessoriesList(List<TAccessories> tList)
	{
		loginDto.tAccessoriesList = tList;
	}

	/// <summary>
	/// プレゼントをセットします.
	/// </summary>
	/// <param name="tList">プレゼントリスト.</param>
	public void SetTPresentList(List<TPresent> tList)
	{
		loginDto.tPresentList = tList;
	}

	/// <summary>
	/// クエストリストをセットします.
	/// </summary>
	/// <param name="tQuestList">クエストリスト.</param>
	public void SetTQuestList(List<TQuest> tQuestList)
	{
		loginDto.tQuestList = tQuestList;
	}

	/// <summary>
	/// クエストドロップをセットします.
	/// </summary>
	/// <param name="tQuestDrop">クエストドロップ.</param>
	public void SetTQuestDrop(TQuestDrop tQuestDrop)
	{
		this.tQuestDrop = tQuestDrop;
	}

	/// <summary>
	/// ユーザーをセットします.
	/// </summary>
	/// <param name="tUser">ユーザー.</param>
	public void SetTUser(TUser tUser)
	{
		loginDto.tUser = tUser;
	}

	/// <summary>
	/// ユーザーログリストをセットします.
	/// </summary>
	/// <param name="tList">ユーザーログリスト.</param>
	public void SetTUserLogList(List<TUserLog> tList)
	{
		loginDto.tUserLogList = tList;
	}

	/// <summary>
	/// プレゼントをセットします.
	/// </summary>
	/// <param name="tPresent">プレセント.</param>
	public void SetTPresent(TPresent tPresent)
	{
		// A null present is ignored, so the previous tPresent stays in place rather than being
		// cleared.
		if (tPresent == null) return;
		loginDto.tPresent = tPresent;
	}
	
	/// <summary>
	/// 報酬リストをセットします.
	/// </summary>
	/// <param name="tRewardList">報酬.</param>
	public void SetTRewardList(List<TReward> tRewardList)
	{
		loginDto.tRewardList = tRewardList;
	}

	/// <summary>
	/// Linear scan that returns every accessory whose equip_t_chara_id equals the given id. The
	/// result is a new list, empty when nothing matches.
	/// </summary>
	public List<TAccessories> GetTAccessoriesList(ulong t_chara_id)
	{
		List<TAccessories> list = new List<TAccessories>();

		List<TAccessories> tList = loginDto.tAccessoriesList;
		for (int i=0; i<tList.Count; i++)
		{
			if (tList[i].equip_t_chara_id == t_chara_id)
			{
				list.Add(tList[i]);
			}
		}

		return list;
	}

	public TAccessories GetTAccessories(ulong t_accessories_id)
	{
		TAccessories tAccessories = loginDto.tAccessoriesList.Find(x => x.id == t_accessories_id);
		return tAccessories;
	}

    /// <summary>
    /// ヘルプキャラリストをセットします.
    /// </summary>
    /// <param name="tHelpLeaderList">ヘルプキャラリスト.</param>
    public void SetTHelpLeaderList(List<TChara> tHelpLeaderList)
    {
        loginDto.tHelpLeaderList = tHelpLeaderList;
    }

	/// <summary>
	/// 他ユーザーリストをセットします.
	/// </summary>
	/// <param name="tOtherLeaderList">他ユーザーリスト.</param>
	public void SetTOtherLeaderList(List<TChara> tOtherLeaderList)
	{
		loginDto.tOtherLeaderList = tOtherLeaderList;
	}

	public List<MSp> GetMSpList()
	{
		return loginDto.mSpList;
	}

	public MSkill GetMSkill(int m_skill_id)
	{
		MSkill mSkill = loginDto.mSkillList.Find(x => x.id == m_skill_id);
		return mSkill;
	}

	public MChara GetMChara(int m_chara_id)
	{
		MChara mChara = loginDto.mCharaList.Find(x => x.id == m_chara_id);
		return mChara;
	}

	/// <summary>
	/// Two-stage lookup: first keep the gacha rows with the given spend_type, then return the first
	/// of them whose round matches. For example, spend_type 1 and round 2 picks the first row
	/// having both values. The result is null if there is none.
	/// </summary>
	public MGacha GetMGacha(int spend_type, int round)
	{
		List<MGacha> list = new List<MGacha>();

		List<MGacha> hList = gachaDataDto.mGachaList;
		for (int i=0; i<hList.Count; i++)
		{
			if (hList[i].spend_type == spend_type)
			{
				list.Add(hList[i]);
			}
		}

		return list.Find(x => x.round == round);
	}


	public List<MGachaData> GetMGachaDataList(int mGachaId)
	{
		List<MGachaData> list = new List<MGachaData>();

		List<MGachaData> hList = gachaDataDto.mGachaDataList;
		for (int i=0; i<hList.Count; i++)
		{
			if (hList[i].m_gacha_id == mGachaId)
			{
				list.Add(hList[i]);
			}
		}

		return list;
	}

	/// <summary>
	/// Same two-stage pattern: filter by kind, then return the first row with the given item_id, or
	/// null.
	/// </summary>
	public MRareCoinShop GetMRareCoinShop(int kind, int item_id)
	{
		List<MRareCoinShop> list = new List<MRareCoinShop>();

		List<MRareCoinShop> hList = gachaDataDto.mRareCoinShopList;
		for (int i=0; i<hList.Count; i++)
		{
			if (hList[i].kind == kind)
			{
				list.Add(hList[i]);
			}
		}

		return list.Find(x => x.item_id == item_id);
	}

	/// <summary>
	/// Filters by m_rare_id, then returns the first entry whose awake_num equals awake, or null.
	/// </summary>
	public MCharaAwake GetMCharaAwake(int m_rare_id, int awake)
	{
		List<MCharaAwake> list = new List<MCharaAwake>();

		List<MCharaAwake> hList = loginDto.mCharaAwakeList; 
		for (int i=0; i<hList.Count; i++)
		{
			if (hList[i].m_rare_id == m_rare_id)
			{
				list.Add(hList[i]);
			}
		}

		MCharaAwake mCharaAwake = list.Find(x => x.awake_num == awake);
		return mCharaAwake;
	}

	/// <summary>
	/// Filters by m_rare_id, then returns the first status at that level, or null if there is
	/// none.
	/// </summary>
	public MCharaStatus GetMCharaStatus(int m_rare_id, int level)
	{	
		List<MCharaStatus> list = new List<MCharaStatus>();
		
		List<MCharaStatus> hList = loginDto.mCharaStatusList; 
		for (int i=0; i<hList.Count; i++)
		{
			if (hList[i].m_rare_id == m_rare_id)
			{
				list.Add(hList[i]);
			}
		}
		
		MCharaStatus mCharaStatus = list.Find(x => x.level == level);
		return mCharaStatus;
	}

	public List<MCharaStatus> GetMCharaStatusList()
	{
		return loginDto.mCharaStatusList;
	}

	public MEvolution GetMEvolution(int mCharaId)
	{
		return loginDto.mEvolutionList.Find(x => x.m_chara_id == mCharaId);
	}

	public List<MEvolution> GetMEvolutionList()
	{
		return loginDto.mEvolutionList;
	}
	
	public MRare GetMRare(int m_rare_id)
	{
		MRare mRare = loginDto.mRareList.Find(x => x.id == m_rare_id);
		return mRare;
	}

	public MAccessories GetMAccessories(int m_accessories_id)
	{
		MAccessories mAccessories = loginDto.mAccessoriesList.Find(x => x.id == m_accessories_id);
		return mAccessories;
	}

	public MItem GetMItem(int m_item_id)
	{
		MItem mItem = loginDto.mItemList.Find(x => x.id == m_item_id);
		return mItem;
	}

	public MDownloadContents GetMDownloadContents(string content)
	{
		MDownloadContents hMDownloadContents = loginDto.mDownloadContentsList.Find(x => x.content == content);
		return hMDownloadContents;
	}

	public List<MDownloadContents> GetUpdateMDownloadContentsList()
	{
		List<MDownloadContents> list = new List<MDownloadContents>();

		// Keeps the entries that must be fetched again: either no local file exists at GetPath(),
		// or the file exists and IsChangeVersion() reports a change. The version is checked only
		// for files that already exist.
		foreach (MDownloadContents mDownloadContents in loginDto.mDownloadContentsList)
		{
			if (!ResourcesLoader.Exists(mDownloadContents.GetPath()))
			{
				list.Add(mDownloadContents);
			}
			else if (mDownloadContents.IsChangeVersion())
			{
				list.Add(mDownloadContents);
			}
		}

		return list;
	}

	public List<MDownloadContents> GetSEMDownloadContentsList()
	{
		List<MDownloadContents> list = new List<MDownloadContents>();
		
		List<MDownloadContents> hList = loginDto.mDownloadContentsList;
		for (int i=0; i<hList.Count; i++)
		{
			// Ordinal, case-sensitive substring test, so any content name with "se" anywhere in it
			// is included, not only names that start with it.
			if (hList[i].content.Contains("se"))
			{
				list.Add(hList[i]);
			}
		}
		
		return list;
	}

	public List<MDownloadContents> GetBGMMDownloadContentsList()
	{
		List<MDownloadContents> list = new List<MDownloadContents>();
		
		List<MDownloadContents> hList = loginDto.mDownloadContentsList;
		for (int i=0; i<hList.Count; i++)
		{
			// Same substring rule as the SE list, testing for "bgm" anywhere in the content name.
			if (hList[i].content.Contains("bgm"))
			{
				list.Add(hList[i]);
			}
		}
		
		return list;
	}

	/// <summary>
	/// Filters stages by kind, then returns the first one whose value matches, or null.
	/// GetToDayStageId relies on this overload.
	/// </summary>
	public MStage GetMStage(int kind, int value)
	{
		List<MStage> list = new List<MStage>();
		
		List<MStage> hList = loginDto.mStageList;
		for (int i=0; i<hList.Count; i++)
		{
			if (hList[i].kind == kind)
			{
				list.Add(hList[i]);
			}
		}

		return list.Find(x => x.value == value);
	}

	/// <summary>
	/// Overload that looks a stage up by its own id instead of by kind and value.
	/// </summary>
	public MStage GetMStage(int m_stage_id)
	{
		MStage mStage = loginDto.mStageList.Find(x => x.id == m_stage_id);
		return mStage;
	}

	/// <summary>
	/// バナーリストを取得します.
	/// </summary>
	/// <returns>バナーリスト.</returns>
	public List<MBanner> GetMBannerList()
	{
		return loginDto.mBannerList;
	}

	/// <summary>
	/// キャラを取得します.
	/// </summary>
	/// <returns>キャラ情報.</returns>
	/// <param name="t_chara_id">キャラ情報ID.</param>
	public TChara GetTChara(ulong t_chara_id)
	{
		TChara tChara = loginDto.tCharaList.Find(x => x.id == t_chara_id);
		return tChara;
	}

	/// <summary>
	/// キャラを取得します.
	/// </summary>
	/// <returns>キャラ情報.</returns>
	/// <param name="t_chara_id">キャラ情報ID.</param>
	public TChara GetTCharaClone(ulong t_chara_id)
	{
		TChara tChara = loginDto.tCharaList.Find(x => x.id == t_chara_id);
		// Returns a new TChara built from the stored entry rather than the stored reference.
		return new TChara(tChara);
	}

	/// <summary>
	/// リーダーキャラを取得します.
	/// </summary>
	/// <returns>キャラ情報.</returns>
	public TChara GetLeaderTChara()
	{
		// The leader is the first character whose leader flag equals 1. The result is null if no
		// character has it.
		TChara tChara = loginDto.tCharaList.Find(x => x.leader == 1);
		return tChara;
	}

	/// <summary>
	/// キャラリストを取得します.
	/// </summary>
	/// <returns>キャラリスト.</returns>
	public List<TChara> GetTCharaList()
	{
		return loginDto.tCharaList;
	}

	/// <summary>
	/// クエストリストを取得します.
	/// </summary>
	/// <returns>クエスリスト.</returns>
	public List<TQuest> GetTQuestList()
	{
		return loginDto.tQuestList;
	}

	/// <summary>
	/// クエストを取得します.
	/// </summary>
	/// <returns>クエス.</returns>
	public TQuest GetTQuest(int m_quest_id)
	{
		return loginDto.tQuestList.Find(x => x.m_quest_id == m_quest_id);
	}

	/// <summary>
	/// アイテム（かけら）を取得します.
	/// </summary>
	/// <returns>アイテム.</returns>
	public List<TItem> GetTItemList()
	{
		return loginDto.tItemList;
	}

	public TItem GetTItem(int mItemId)
	{
		return loginDto.tItemList.Find(x => x.m_item_id == mItemId);
	}

	/// <summary>
	/// Builds a new PItem on each call and does not read the item lists. With no argument it uses
	/// Define.ITEM_GACHA_TICKET_ID.
	/// </summary>
	public PItem GetPItem(int mItemId = Define.ITEM_GACHA_TICKET_ID)
	{
		return new PItem(mItemId, 0);
	}

	/// <summary>
	/// 対戦相手リストを取得.
	/// </summary>
	/// <returns>他ユーザーリスト.</returns>
	public	List<PChara>	GetOtherPCharaList()
	{
		// Wraps each opponent leader in a PChara tagged "other", keeping the order the server
		// sent. No sorting is applied.
		List<TChara> tList =  loginDto.tOtherLeaderList;
		List<PChara> list  = new List<PChara>();
		foreach (TChara tChara in tList)
		{
			PChara pChara = new PChara(tChara);
			pChara.help_type = "other";
			list.Add(pChara);
		}

		return list;
	}

    /// <summary>
    /// ヘルプキャラリストを取得.
    /// </summary>
    /// <returns>ヘルプキャラリスト.</returns>
    public List<PChara> GetHelpPCharaList()
    {
        // Before wrapping, this overwrites the id of each stored help character with its 1-based
        // position: the first gets 1, the second 2, and so on. The numbering follows the original
        // list order, because the sort runs afterwards, and GetHelpTChara must then be called with
        // these new ids.
        List<TChara> tList = loginDto.tHelpLeaderList;
        List<PChara> list = new List<PChara>();
        foreach (TChara tChara in tList)
        {
            tChara.id = (ulong)(list.Count + 1);
            PChara pChara = new PChara(tChara);
            pChara.help_type = "npc";
            list.Add(pChara);
        }

        // Help characters are always ordered by level, whatever value sort_type_chara holds.
        list.Sort(ListUtil.CompareCharaLevel);

        return list;
    }

    /// <summary>
    /// キャラリストを取得.
    /// </summary>
    /// <returns>キャラリスト.</returns>
    public	List<PChara>	GetPCharaList()
	{
		// A PChara is built for every owned character on each call, so sorting never reorders
		// loginDto.tCharaList itself.
		List<TChara> tList =  loginDto.tCharaList;
		List<PChara> list  = new List<PChara>();
		for (int i = 0; i<tList.Count; i++)
		{
			list.Add(new PChara(tList[i]));
		}

		switch (sort_type_chara)
		{
		case 0:
			list.Sort(ListUtil.CompareCharaLevel);
			break;
		case 1:
			list.Sort(ListUtil.CompareCharaAtk);
			break;
		case 2:
			list.Sort(ListUtil.CompareCharaLife);
			break;
		case 3:
			list.Sort(ListUtil.CompareCharaRareU);
			break;
		case 4:
			list.Sort(ListUtil.CompareCharaRareD);
			break;
		default:
			break;
		}

		return list;
	}

	/// <summary>
	/// フキダシリストを取得.
	/// </summary>
	/// <returns>フキダシリスト.</returns>
	public	List<PPet> GetPPetList()
	{
		List<TPet> tList =  loginDto.tPetList;
		List<PPet> list  = new List<PPet>();
		for (int i = 0; i<tList.Count; i++)
		{
			list.Add(new PPet(tList[i]));
		}

		switch (sort_type_pet)
		{
		case 0:
			list.Sort(ListUtil.ComparePetLevel);
			break;
		case 1:
			list.Sort(ListUtil.ComparePetAtk);
			break;
		case 2:
			list.Sort(ListUtil.ComparePetLife);
			break;
		default:
			break;
		}

		return list;
	}

	/// <summary>
	/// アクセサリーリストを取得.
	/// </summary>
	/// <returns>アクセサリーリスト.</returns>
	public List<PAccessories> GetPAccessoriesList()
	{
		// Builds the accessory view in three steps: sort by mRareId descending, split into three
		// buckets by reqAttr, then join the buckets in the order that sort_type_accessory selects.
		List<TAccessories> tList = loginDto.tAccessoriesList;

		List<PAccessories> list = new List<PAccessories>();
		List<PAccessories> sortedlist = new List<PAccessories>();

		foreach (var temp in tList)
		{
			list.Add(new PAccessories(temp));
		}

		// LINQ orderby is a stable sort, so accessories with equal mRareId keep their stored
		// order. Each bucket below stays in descending rarity.
		var query = from s in list orderby s.mRareId descending select s;
		list = query.ToList();

		var sortedlistRankA = new List<PAccessories>();
		var sortedlistRankB = new List<PAccessories>();
		var sortedlistRankC = new List<PAccessories>();

		for (int i = 0; i < list.Count; i++)
		{
			// reqAttr 1 goes to A, 2 goes to B, and any other value, zero included, goes to C.
			if (list[i].reqAttr == 1)
				sortedlistRankA.Add(list[i]);
			else if (list[i].reqAttr == 2)
				sortedlistRankB.Add(list[i]);
			else
				sortedlistRankC.Add(list[i]);
		}

		// Bucket order: 0 gives A,B,C; 1 gives B,A,C; 2 gives C,A,B. Any other value adds nothing,
		// so the method returns an empty list.
		switch (sort_type_accessory)
		{
			case 0:
				sortedlist.AddRange(sortedlistRankA);
				sortedlist.AddRange(sortedlistRankB);
				sortedlist.AddRange(sortedlistRankC);
				break;
			case 1:
				sortedlist.AddRange(sortedlistRankB);
				sortedlist.AddRange(sortedlistRankA);
				sortedlist.AddRange(sortedlistRankC);
				break;
			case 2:
				sortedlist.AddRange(sortedlistRankC);
				sortedlist.AddRange(sortedlistRankA);
				sortedlist.AddRange(sortedlistRankB);
				break;
			default:
				break;
		}

		return sortedlist;
	}

	/// <summary>
	/// Wraps every stored accessory in a PAccessories in stored order, with no sorting and no
	/// bucketing.
	/// </summary>
	public List<PAccessories> GetPAccessoriesListByAttr(int attr)
	{
		List<TAccessories> tList = loginDto.tAccessoriesList;

		List<PAccessories> list = new List<PAccessories>();

		foreach (var temp in tList)
		{
			PAccessories pAccessories = new PAccessories(temp);
			list.Add(pAccessories);
		}

		return list;
	}

	public List<TDeck> GetTDeckList()
	{
		return loginDto.tDeckList;
	}

	public TDeck GetMainTDeck()
	{
		TDeck tDeck = loginDto.tDeckList.Find(x => x.main == 1);
		return tDeck;
	}

	/// <summary>
	/// Returns the slot ids of the deck flagged main == 1, in slot order 1 to 5. It throws
	/// NullReferenceException when no deck carries that flag.
	/// </summary>
	public List<ulong> GetMainTDeckMCharaIdList()
	{
		TDeck tDeck = GetMainTDeck();
		return new List<ulong>(){tDeck.t_chara_id_1,tDeck.t_chara_id_2,tDeck.t_chara_id_3,tDeck.t_chara_id_4,tDeck.t_chara_id_5};
	}
	
	/// <summary>
	/// Like GetMainTDeckMCharaIdList, but the deck is chosen by deck_no. It also throws if that
	/// deck is absent.
	/// </summary>
	public List<ulong> GetTCharaIdList(int deck_no)
	{
		TDeck tDeck = loginDto.tDeckList.Find(x => x.deck_no == deck_no);
		return new List<ulong>(){tDeck.t_chara_id_1,tDeck.t_chara_id_2,tDeck.t_chara_id_3,tDeck.t_chara_id_4,tDeck.t_chara_id_5};
	}

	public TPet GetTPet(ulong t_pet_id)
	{
		TPet tPet = loginDto.tPetList.Find(x => x.id == t_pet_id);
		return tPet;
	}

	public TPet GetNowTPet()
	{
		// The current pet is the first one whose deck flag equals 1, or null.
		TPet tPet = loginDto.tPetList.Find(x => x.deck == 1);
		return tPet;
	}

	public List<TPet> GetTPetList()
	{
		return loginDto.tPetList;
	}

	/// <summary>
	/// Searches tHelpLeaderList by id. After GetHelpPCharaList has run, those ids are the 1-based
	/// positions it assigned.
	/// </summary>
	public TChara GetHelpTChara(ulong t_chara_id)
	{
		TChara tChara = loginDto.tHelpLeaderList.Find(x => x.id == t_chara_id);
		return tChara;
	}

	/// <summary>
	/// ギルドユーザーを取得します.
	/// </summary>
	/// <returns>ギルドユーザー.</returns>
	/// <param name="t_chara_id">キャラ情報ID.</param>
	public TChara GetGuildTChara(ulong t_chara_id)
	{
		TChara tChara = loginDto.tGuildLeaderList.Find(x => x.id == t_chara_id);
		return tChara;
	}

	/// <summary>
	/// ユーザーを取得します.
	/// </summary>
	/// <returns>ユーザー.</returns>
	public	TUser GetTUser()
	{
		return loginDto.tUser;
	}
	
	/// <summary>
	/// オンラインスコアログを取得します.
	/// </summary>
	/// <returns>オンラインスコアログ.</returns>
	public	TOnlineScoreLog GetTOnlineScoreLog()
	{
		return loginDto.tOnlineScoreLog;
	}
	
	#region マスターデータ
	
	public List<MRush> GetMRushList(int m_quest_id)
	{
		List<MRush> list = new List<MRush>();
		
		List<MRush> hList = loginDto.mRushList;
		for (int i=0; i<hList.Count; i++)
		{
			if (hList[i].m_quest_id == m_quest_id)
			{
				list.Add(hList[i]);
			}
		}
		
		return list;
	}

	public List<MRecipient> GetMRecipientList(int mRecipientGroup)
	{
		List<MRecipient> list = new List<MRecipient>();

		List<MRecipient> hList = loginDto.mRecipientList;
		for (int i = 0; i < hList.Count; i++)
		{
			if (hList[i].group == mRecipientGroup)
			{
				list.Add(hList[i]);
			}
		}

		return list;
	}

	public List<MQuest> GetMQuestList()
	{
		return loginDto.mQuestList;
	}
	
	public MQuest GetMQuest(int m_quest_id)
	{
		MQuest mQuest = loginDto.mQuestList.Find(x => x.id == m_quest_id);
		return mQuest;
	}
	
	/// <summary>
	/// Collects every quest whose m_stage_id equals the stage that GetToDayStageId returns.
	/// </summary>
	public List<MQuest> GetToDayMQuest()
	{
		int today_stage_id = GetToDayStageId();

		List<MQuest> list = new List<MQuest>();
		List<MQuest> hList = GetMQuestList();
		for (int i=0; i<hList.Count; i++)
		{
			if(hList[i].m_stage_id == today_stage_id)
			{
				list.Add(hList[i]);
			}
		}
		
		return list;
	}

	public int GetToDayStageId()
	{
		int week_num = TimeUtil.GetWeekNum();
		
		// Week numbers up to 3 are used as is, and larger ones have 3 subtracted: 2 gives 2, 5
		// gives 2, 6 gives 3.
		int today_stage_value = week_num <= 3 ? week_num : week_num - 3;
		// Looks up the kind 4 stage with that value. If none exists, mStage is null and reading
		// mStage.id throws.
		MStage mStage = GetMStage(4, today_stage_value);
		
		return mStage.id;
	}

	public MEnemy GetMEnemy(int m_enemy_id)
	{
		MEnemy mStage = loginDto.mEnemyList.Find(x => x.id == m_enemy_id);
		return mStage;
	}

	public MPet GetMPet(int m_pet_id)
	{
		MPet mStage = loginDto.mPetList.Find(x => x.id == m_pet_id);
		return mStage;
	}

	public MUserStatus GetMUserStatus(int level)
	{
		MUserStatus mUserStatus = loginDto.mUserStatusList.Find(x => x.level == level);
		return mUserStatus;
	}

	public List<MRewardPresent> GetMRewardPresentList(string m_reward_kind)
	{
		List<MRewardPresent> list = new List<MRewardPresent>();
		
		List<MRewardPresent> hList = loginDto.mRewardPresentList;
		for (int i=0; i<hList.Count; i++)
		{
			if (hList[i].m_reward_kind == m_reward_kind)
			{
				list.Add(hList[i]);
			}
		}
		
		return list;
	}
	
	public List<MWaitMessge> GetMWaitMessgeList()
	{
		return loginDto.mWaitMessgeList;
	}
	
	/// <summary>
	/// Rotates through the waiting tips across sessions by storing the last shown index in
	/// PlayerPrefs. The default of -1 makes the first call show entry 0.
	/// </summary>
	public string GetNextMWaitMessage()
	{
		List<MWaitMessge> list = GetMWaitMessgeList();
		
		int no = PlayerPrefsUtil.LoadInt(Define.PREFS_KEY_WAIT_TIPS_NO, - 1);
		no++;
		
		// Wraps around at the end. With three tips, a stored 2 becomes 3, which is reset to 0. An
		// empty list still yields 0, and list[0] then throws.
		if(no >= list.Count)
		{
			no = 0;
		}

		// The index is saved before the text is built, so the next call advances even if the
		// caller discards this tip.
		PlayerPrefsUtil.SaveInt(Define.PREFS_KEY_WAIT_TIPS_NO, no);
		
		// The title goes inside 【】 brackets, followed by a newline and then the detail text.
		string tips_text = "【" + list[no].title + "】\n" + list[no].detail;
		
		return tips_text;
	}
	
	public TReward GetTReward(string m_reward_kind)
	{
		TReward tReward = loginDto.tRewardList.Find(x => x.m_reward_kind == m_reward_kind);
		return tReward;
	}
	
	public List<TPresent> GetTPresentList()
	{
		return loginDto.tPresentList;
	}
	
	/// <summary>
	/// Builds a display name by reward kind. Characters use name when isShort is true and fullName
	/// otherwise. Pets use their name. Diamonds, items and money append "×" and the count. Any
	/// other kind returns an empty string.
	/// </summary>
	public string GetRewardItemName(MRewardPresent present, bool isShort = false)
	{
		string str = string.Empty;

		switch (present.kind)
		{
			case (int)Item.kind.CHARA :
					// Goes through the singleton instead of this. After the guard in Awake these
					// are the same object. A missing master entry makes the name read throw.
					MChara mChara = NHSingletonMonoBehaviour<DataManager>.Instance.GetMChara(present.item_id);
					if (isShort)
						str = mChara.name;
					else
						str = mChara.fullName;
					break;

			case (int)Item.kind.PET :
					MPet mPet = NHSingletonMonoBehaviour<DataManager>.Instance.GetMPet(present.item_id);
					str = mPet.name;
					break;

			case (int)Item.kind.DIA :
					str = Define.REWARD_NAME_DIA + "×" + present.num.ToString();
					break;

			case (int)Item.kind.ITEM :
					MItem mItem = NHSingletonMonoBehaviour<DataManager>.Instance.GetMItem(present.item_id);
					str = mItem.name.ToString() + "×" + present.num.ToString();
					break;

			case (int)Item.kind.MONEY :
					str = Define.REWARD_NAME_MONEY + "×" + present.num.ToString();
					break;
		}

		return str;
	}


	public void SetTresureRewordList(List<GetReward> list)
	{
		tresureRewordList  = list;
		
	}
	public void SetAreaRewordList(List<GetReward> list)
	{
		areaRewordList  = list;
		
	}

	/// <summary>
	/// 通信にて対戦相手を取得しセットする.
	/// </summary>
	public void SetTOnline(TOnline _tOnline, int _player_num)
	{
		// Stores the opponent and the server crowding level together. ResetTOnline clears both.
		tOnline = _tOnline;
		player_num = _player_num;
	}

	public void SetTOnlineScoreLog(TOnlineScoreLog data)
	{
		loginDto.tOnlineScoreLog = data;
	}


	public void SetOtherDto(OtherDto dto)
	{
		otherDto = dto;
	}

	/// <summary>
	/// Clears the opponent, the crowding level and otherDto together, so a later match cannot read
	/// leftover data from the last one.
	/// </summary>
	public void ResetTOnline()
	{
		tOnline = null;
		player_num = 0;
		otherDto = null;
	}

	public Sprite GetCharaDetailImg(int mCharaId, int width, int height)
	{
		// The id is zero-padded to four digits, so 12 gives the key "chara_0012". The sprite is
		// loaded from the "detail" group at the requested size.
		string key = "chara_" + mCharaId.ToString("D4");
		return ResourcesLoader.Load2DSprite(key, "detail", width, height);
	}

	#endregion
}
