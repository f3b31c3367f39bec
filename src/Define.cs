/*
 * Holds the game's shared definitions in one static class: integer codes for kinds, statuses and
 * server error numbers, string keys for saved preferences, request headers and response fields,
 * scene names and build paths, server and web addresses, battle layout numbers, and localized
 * text. Values marked const are copied into each caller when it is compiled, while static readonly
 * and plain static fields are read from this class at run time, and plain static ones can be
 * reassigned by any code. The string properties call Localization.Get on every read, so they
 * return whatever Localization yields at that moment. Several enums and aliases are built from
 * other constants, so the paired names keep equal values. Static field initializers run top to
 * bottom, which matters wherever one field is computed from another, and the nested
 * LocalizeStrArray turns a key prefix plus an index into a localization key.
 */
using UnityEngine;
using System;

/// <summary>
/// A static class cannot be instantiated, so every member is reached as Define.Name. The nested
/// types OnlineResult, DIFF_TYPE, Layer, ProjectMode and LocalizeStrArray are also reached through
/// Define, as in Define.OnlineResult.WIN.
/// </summary>
public static class Define 
{
	// Photong用　EVENT KEY
	public const int ONLINE_BATTLE_USE_BP = 1;

	/// <summary>
	/// Result codes for an online battle run from 1 to 3. They are const, so OnlineResult below
	/// takes the same numbers and (int)Define.OnlineResult.LOSE equals ONLINE_BATTLE_RESULT_LOSE,
	/// which is 2.
	/// </summary>
	public const int ONLINE_BATTLE_RESULT_WIN = 1;
	public const int ONLINE_BATTLE_RESULT_LOSE = 2;
	public const int ONLINE_BATTLE_RESULT_DROW = 3;
	/// <summary>
	/// Each member is set from the matching const, so casting an incoming result number to
	/// OnlineResult gives WIN, LOSE or DRAW for 1, 2 and 3. Any other int still casts without error
	/// but matches no named member, and default(OnlineResult) is 0, which is also unnamed.
	/// </summary>
	public enum OnlineResult { WIN = ONLINE_BATTLE_RESULT_WIN, LOSE = ONLINE_BATTLE_RESULT_LOSE, DRAW = ONLINE_BATTLE_RESULT_DROW }

	/// <summary>
	/// Score per result: win 30, draw 20, lose 10, so a draw sits halfway between the other two.
	/// Nothing in this class links these scores to the result codes above, so code that turns a
	/// result into a score has to pick the matching constant itself.
	/// </summary>
	public const int ONLINE_BATTLE_SOCORE_WIN = 30;
	public const int ONLINE_BATTLE_SOCORE_LOSE = 10;
	public const int ONLINE_BATTLE_SOCORE_DRAW = 20;

	// アクセサリの種類
	public const int ACCESSORY_KIND_ATK_UP = 1;
	/// <summary>
	/// Accessory kinds 1 to 3. They line up with indexes 1 to 3 of ACCESSORIES_KIND_STR further
	/// down, whose index 0 is the empty entry, so index 0 has no kind here.
	/// </summary>
	public const int ACCESSORY_KIND_HP_UP = 2;
	public const int ACCESSORY_KIND_SPD_UP = 3;

	// 報酬取得ステータス
	public const int GET_REWARD_STATUS_NEW = 1;
	/// <summary>
	/// Reward status codes 1 to 4. GET_REWARD_STATUS_MAX is one of the statuses with value 3, not
	/// an upper bound, because GET_REWARD_STATUS_PRESENT is 4; a range check written as value &lt;=
	/// GET_REWARD_STATUS_MAX would exclude PRESENT.
	/// </summary>
	public const int GET_REWARD_STATUS_AWAKE = 2;
	public const int GET_REWARD_STATUS_MAX = 3;
	public const int GET_REWARD_STATUS_PRESENT = 4;

	// 宝箱マップ矢印の種類
	public const int MAP_REWARD_ARROW_LEFT = 1;
	/// <summary>
	/// Arrow codes 1 to 4 for the treasure map. They start at 1, while MAP_DIRECTION below starts
	/// at 0, so left is 1 here and 0 there and the two sets cannot stand in for each other.
	/// </summary>
	public const int MAP_REWARD_ARROW_RIGHT = 2;
	public const int MAP_REWARD_ARROW_UP = 3;
	public const int MAP_REWARD_ARROW_DOWN = 4;
	
	// マップ方向種類
	public const int MAP_DIRECTION_LEFT = 0;
	/// <summary>
	/// Direction codes 0 for left and 1 for right; being 0 and 1 they also work as indexes into a
	/// two-entry array. They do not equal MAP_REWARD_ARROW_LEFT or MAP_REWARD_ARROW_RIGHT.
	/// </summary>
	public const int MAP_DIRECTION_RIGHT = 1;
	
	// マップの難易度種類
	public const int MAP_DIFFTYPE_EASY = 1;
	/// <summary>
	/// Difficulty codes 1 to 3, which also become the values of DIFF_TYPE. Since they start at 1,
	/// default(DIFF_TYPE) and (DIFF_TYPE)0 match no named member.
	/// </summary>
	public const int MAP_DIFFTYPE_NORMAL = 2;
	/// <summary>
	/// The first quest ID of each difficulty is kept apart in QUEST_FIRST_ID_*; QUEST_FIRST_ID_EASY
	/// and MAP_DIFFTYPE_EASY are both 1 only by number, while normal and hard differ (2 against 81,
	/// 3 against 161).
	/// </summary>
	public const int MAP_DIFFTYPE_HARD = 3;
	/// <summary>
	/// Members come from the const values above, so changing a MAP_DIFFTYPE number changes the enum
	/// with it, and (int)DIFF_TYPE.HARD is 3.
	/// </summary>
	public enum DIFF_TYPE { EASY = MAP_DIFFTYPE_EASY, NORMAL = MAP_DIFFTYPE_NORMAL, HARD = MAP_DIFFTYPE_HARD }
	
	// 公用レイヤー用定数
	public const string LAYER_QUEST_MAP = "QUEST_MAP";
	/// <summary>
	/// Layer.Default is 0, the number Unity gives its built-in Default layer. LAYER_QUEST_MAP above
	/// is a layer name string rather than a number; Unity turns a name into a number with
	/// LayerMask.NameToLayer, and that number is not fixed in this class.
	/// </summary>
	public enum Layer { Default = 0 }
	
	// 種別
	public const int KIND_ATTACK = 1;
	/// <summary>
	/// Kind codes 1 for attack and 2 for heal. CHARA_KIND_HEAL further down is also 2, but it is
	/// static readonly rather than const, so it cannot be used as a switch case label while
	/// KIND_HEAL can.
	/// </summary>
	public const int KIND_HEAL =2;
	
	// 属性
	public const int ATTR_SUN = 1;
	/// <summary>
	/// Attribute codes 1 to 3. No enum wraps them, so any int compiles where one of these is
	/// expected and out-of-range numbers are not caught at compile time.
	/// </summary>
	public const int ATTR_STAR = 2;
	public const int ATTR_MOON = 3;
		
	// パーディ上限数
	public const int MAX_PARTY = 5;
	// 売却可能数
	public const int MAX_SELL = 16;
	//デッキ上限数
	public const int MAX_DECK = 5;
	// キャラLv上限
	public const int MAX_CHARA_LEVEL = 100;
	// 装備Lv上限
	public const int MAX_ACCE_LEVEL = 100;
	// スキルLv上限
	public const int MAX_SKILL_LEVEL = 10;
	// SPLv上限
	public const int MAX_SP_LEVEL = 11;
	
	//リリィ編集可能Lv上限
	public const int EVOL_LEVEL_LIMIT = 50;
	
	//コンティニューかかるダイヤ
	public const int COST_DIA_CONTINUE = 10;
	
	//リリィキャラID
	public const int LILY_MCHARA_ID = 19;
	
	//宝箱ステージ種別
	public const int STAGE_KIND_TRESURE = 4;
	
	// アイテムID
	public const int ITEM_GACHA_TICKET_ID = 19;
	
	// ダメージ表示
	public const int DAMAGE_BLUE = 1;
	/// <summary>
	/// Damage display codes 1 to 4, named after colors. Nothing in this class maps them to Unity
	/// Color values; FONT_COLOR near the end is a separate text color.
	/// </summary>
	public const int DAMAGE_RED = 2;
	public const int DAMAGE_YELLOW = 3;
	public const int DAMAGE_GREEN = 4;
	
	// 各クエスト難易度の最初のクエストID
	public const int QUEST_FIRST_ID_EASY = 1;
	/// <summary>
	/// First quest ID for each difficulty: easy 1, normal 81, hard 161. The gap between
	/// neighbouring values is 80 in both steps.
	/// </summary>
	public const int QUEST_FIRST_ID_NORMAL = 81;
	public const int QUEST_FIRST_ID_HARD = 161;
	
	// コミックステータス
	public const int COMIC_STATUS_LOCK = 0;
	/// <summary>
	/// Comic statuses 0 to 3. COMIC_STATUS_LOCK is 0, which is also the default of an int that was
	/// never set, so such a value reads as LOCK.
	/// </summary>
	public const int COMIC_STATUS_UNREAD = 1;
	public const int COMIC_STATUS_READ = 2;
	public const int COMIC_STATUS_NO_POPUP = 3;
	
	// ソート種類
	public const int SORT_TYPE_CHARA = 0;
	/// <summary>
	/// Sort type codes 0 to 2 for chara, pet and accessory. The saved keys
	/// PREFS_KEY_SORT_TYPE_CHARA, _PET and _ACCESSORY and the label groups SORT_CHARA_MESS_*,
	/// SORT_PET_MESS_* and SORT_ACCESSORY_MESS_* follow the same three names.
	/// </summary>
	public const int SORT_TYPE_PET = 1;
	public const int SORT_TYPE_ACCESSORY = 2;
	
	// リソースパス
	public const string RESOURCE_DIR_NAME = "SpineData";
	/// <summary>
	/// Resource folder names. Most end in an underscore and read as prefixes: appending a value
	/// with string concatenation, as in "chara_" + 12, gives "chara_12". RESOURCE_DIR_NAME has no
	/// underscore and stands as a whole name.
	/// </summary>
	public const string RESOURCE_CHARA_DIR_NAME = "chara_";
	public const string RESOURCE_ENEMY_DIR_NAME = "enemy_";
	public const string RESOURCE_ACCESSORIES_DIR_NAME = "accessories_";
	public const string RESOURCE_TREASURE_BG_DIR_NAME = "tresure_bg_";
	public const string RESOURCE_EFFECT_DIR_NAME = "effect_";
	public const string RESOURCE_SP_EFFECT_DIR_NAME = "sp_effect_";
	public const string RESOURCE_BG_DIR_NAME = "bg_";
	public const string RESOURCE_COMIC_DIR_NAME = "comic_";
	
	/// <summary>
	/// Two more prefixes with a trailing underscore, used the same way as the ones above.
	/// </summary>
	public const string RESOURCE_ITEM_DIR_NAME = "item_";
	public const string RESOURCE_BANNER_DIR_NAME = "banner_";
	
	/// <summary>
	/// "item" has no underscore, unlike RESOURCE_ITEM_DIR_NAME ("item_"), so these two constants
	/// name different strings; "item" + 3 would give "item3", not "item_3".
	/// </summary>
	public const string RESOURCE_COMMON_ITEM_DIR_NAME = "item";
	
	/// <summary>
	/// The first is a prefix ending in an underscore; the second, "pickup", is a whole name with
	/// none.
	/// </summary>
	public const string RESOURCE_GACHA_PICKUP_DIR_NAME = "gacha_";
	public const string RESOURCE_GACHA_PICKUP2_DIR_NAME = "pickup";
	
	/// <summary>
	/// Another prefix with a trailing underscore.
	/// </summary>
	public const string RESOURCE_SHOP_BANNER_DIR_NAME = "shop_";
	
	/// <summary>
	/// "intro1" and "difftype" are whole names; only RESOURCE_MAP_DIR_NAME on the third line is a
	/// prefix.
	/// </summary>
	public const string RESOURCE_TUTORIAL_INTRO_DIR_NAME = "intro1";
	public const string RESOURCE_DIFFTYPE_DIR_NAME = "difftype";
	public const string RESOURCE_MAP_DIR_NAME = "map_";
	
	#region 報酬関連
	/// <summary>
	/// Reward kinds 1 to 7. PRESENT_KIND, LOGINREWARD_KIND, RARECOINSHOP_KIND and ITEM_KIND below
	/// reuse these numbers. Only the ITEM_KIND set is defined from these constants; the other three
	/// sets are written as literals, so they stay equal only while each is edited along with this
	/// one.
	/// </summary>
	public const int REWARD_KIND_CHARA = 1;
	public const int REWARD_KIND_PET = 2;
	public const int REWARD_KIND_DIA = 3;
	public const int REWARD_KIND_ITEM = 4;
	public const int REWARD_KIND_ACCESSORY = 5;
	public const int REWARD_KIND_MONEY = 6;
	public const int REWARD_KIND_RARECOIN = 7;
	
	// プレゼントの種類
	public const int PRESENT_KIND_CHARA = 1;
	/// <summary>
	/// Present kinds repeat REWARD_KIND values 1 to 7 as literal numbers, with ACCE standing where
	/// REWARD_KIND uses ACCESSORY.
	/// </summary>
	public const int PRESENT_KIND_PET = 2;
	public const int PRESENT_KIND_DIA = 3;
	public const int PRESENT_KIND_ITEM = 4;
	public const int PRESENT_KIND_ACCE = 5;
	public const int PRESENT_KIND_MONEY = 6;
	public const int PRESENT_KIND_RARECOIN = 7;
	
	// ログインリワードの種類
	public const int LOGINREWARD_KIND_CHARA = 1;
	/// <summary>
	/// Login reward kinds run 1 to 6 and stop at money; no rare coin entry is defined here, so 7
	/// has no name in this set.
	/// </summary>
	public const int LOGINREWARD_KIND_PET = 2;
	public const int LOGINREWARD_KIND_DIA = 3;
	public const int LOGINREWARD_KIND_ITEM = 4;
	public const int LOGINREWARD_KIND_ACCE = 5;
	public const int LOGINREWARD_KIND_MONEY = 6;
	
	// レアコインショップの種類
	public const int RARECOINSHOP_KIND_CHARA = 1;
	/// <summary>
	/// Rare coin shop kinds skip 3 and 5: chara 1, pet 2 and item 4, the same numbers REWARD_KIND
	/// gives those three kinds.
	/// </summary>
	public const int RARECOINSHOP_KIND_PET = 2;
	public const int RARECOINSHOP_KIND_ITEM = 4;
	
	// アイテムの種類(報酬の種類と同じ。ペットは enemy_ の絵で表示する)
	public const int ITEM_KIND_CHARA = REWARD_KIND_CHARA;
	/// <summary>
	/// Each ITEM_KIND is a const built from a REWARD_KIND const, so the pair is equal at compile
	/// time. That also means one switch cannot list, for example, ITEM_KIND_ENEMY and
	/// REWARD_KIND_PET as two separate labels, since both are 2.
	/// </summary>
	public const int ITEM_KIND_ENEMY = REWARD_KIND_PET;
	public const int ITEM_KIND_DIAMOND = REWARD_KIND_DIA;
	public const int ITEM_KIND_ITEM = REWARD_KIND_ITEM;
	public const int ITEM_KIND_ACCESSORY = REWARD_KIND_ACCESSORY;
	public const int ITEM_KIND_MONEY = REWARD_KIND_MONEY;
	public const int ITEM_KIND_RARE_COIN = REWARD_KIND_RARECOIN;
	#endregion
	
	
	// ガチャで消費する物種類
	public const int GACHA_SPEND_TICKET = 0x01;//(チケット)
	/// <summary>
	/// The spend kinds are 0x01 and 0x02, two distinct bits, so they compare both by equality and
	/// by bitwise AND. No value combining both bits is defined in this class.
	/// </summary>
	public const int GACHA_SPEND_DIA = 0x02;//(ダイヤ)
	
	// ガチャで引く回数
	public const int GACHA_ROUND_ONE = 1;// (１回ガチャ)
	/// <summary>
	/// Draw counts 1 and 10. POPUP_MES_GACHA_DIA and POPUP_MES_GACHA_DIA_10 further down are the
	/// text keys named after the one-draw and ten-draw cases.
	/// </summary>
	public const int GACHA_ROUND_TEN = 10;// (１０回ガチャ)
	
	// ワールドマッチ
	public const int ONLINE_DIA_REWARD_STEP = 300;
	/// <summary>
	/// The step is 300 and the max is 3000000, which is exactly 10000 times the step.
	/// ONLINE_DIA_REWARD_NUM further down is a localized text and not derived from these numbers.
	/// </summary>
	public const int ONLINE_DIA_REWARD_MAX = 3000000;
	
	// 通信結果
	public const string REQUEST_STATUS_OK = "OK";
	/// <summary>
	/// Request status strings. They are string constants, so == and Equals compare their
	/// characters, not their references, and matching is case sensitive: "ok" would not equal
	/// REQUEST_STATUS_OK.
	/// </summary>
	public const string REQUEST_STATUS_FAILED = "FAILED";
	public const string REQUEST_STATUS_TIMEOUT = "TIMEOUT";
	
	// エラーコード
	public const int API_ERROR_CODE_NONE = 0;
	/// <summary>
	/// API_ERROR_CODE_NONE on the line above is 0, the code for no error. The 109001 and 109002
	/// codes share their numbers with the message keys API_ERROR_DETAIL_109001 and
	/// API_ERROR_DETAIL_109002 further down.
	/// </summary>
	public const int ERROR_CODE_NO_AP = 109001;	// 109001：APが足りないエラー
	public const int ERROR_CODE_NO_BP = 109002;	// 109002：BPが足りないエラー
	
	/// <summary>
	/// 109003 sits in the same 109 block and has the matching key API_ERROR_DETAIL_109003.
	/// </summary>
	public const int ERROR_CODE_NO_QUEST = 109003;	// 109003：該当Qst_idが無いエラー
	
	/// <summary>
	/// These four values, 113005 to 113008, are also held by ERR_13005_SHORT_DIA, ERR_13006_AP_MAX,
	/// ERR_13007_SHORT_DIA and ERR_13008_BP_MAX below. As equal const ints, a switch may use only
	/// one name for each number, and either name matches the same server code.
	/// </summary>
	public const int ERROR_CODE_NO_DIA_AP = 113005;	// 113005：ダイヤ不足
	public const int ERROR_CODE_NO_LESS_AP = 113006;	// 113006：APが残っている為消費できません
	public const int ERROR_CODE_NO_DIA_BP = 113007;	// 113007：ダイヤ不足
	public const int ERROR_CODE_NO_LESS_BP = 113008;	// 113008：BPが残っている為消費できません
	
	/// <summary>
	/// 109008 and 109009 belong to the same 109 block as ERROR_CODE_NO_AP; API_ERROR_DETAIL_109008
	/// and API_ERROR_DETAIL_109009 are the text keys with those numbers.
	/// </summary>
	public const int ERROR_CODE_NO_QUEST_REVIVAL = 109008;	// 109008：該当Qst_idが無いエラー
	public const int ERROR_CODE_NO_DIA_REVIVAL = 109009;	// 109009：ダイヤ不足
	
	// ショップ
	public const int ERR_13001_NO_SHOP_DATA = 113001;
	/// <summary>
	/// Shop error codes. The number in each name is the value without its leading 1:
	/// ERR_13002_NO_PRODUCT_DATA holds 113002, which is 13002 + 100000. ERR_13011_DIA_MAX is listed
	/// out of numeric order but follows the same rule.
	/// </summary>
	public const int ERR_13002_NO_PRODUCT_DATA = 113002;
	public const int ERR_13011_DIA_MAX = 113011;
	public const int ERR_13003_NO_RECEIPT_DATA = 113003;
	public const int ERR_13004_PAY_COMPLETE = 113004;
	public const int ERR_13005_SHORT_DIA = 113005;
	public const int ERR_13006_AP_MAX = 113006;
	public const int ERR_13007_SHORT_DIA = 113007;
	public const int ERR_13008_BP_MAX = 113008;
	/// <summary>
	/// ERR_13009_SHORT_DIA (113009) and ERR_13010_MAX_CHARA_MAX (113010) have no twin among the
	/// ERROR_CODE_* constants above, unlike 113005 to 113008.
	/// </summary>
	public const int ERR_13009_SHORT_DIA = 113009;
	public const int ERR_13010_MAX_CHARA_MAX = 113010;
	
	// バージョンエラー
	public const int ERR_900003_APP_VER_UPDATE       = 900003 ;
	// 日付エラー
	public const int ERR_900005_DATE_CHANGE                = 900005 ;
	// コンテンツVerUpエラー
	public const int ERR_900006_CONTENTS_UPDATE          = 900006 ;
	
	// 言語
	public const string LANGUAGE_JP = "Japanese";
	/// <summary>
	/// Language name strings, stored as text rather than codes. URL_INFO_JP, URL_INFO_EN and
	/// URL_INFO_KO further down are three per-language pages that follow these three entries;
	/// nothing in this class chooses among them.
	/// </summary>
	public const string LANGUAGE_EN = "English";
	public const string LANGUAGE_KO = "Korea";
	
	// プロジェクトモード
	public enum ProjectMode 
	{
		/// <summary>
		/// ProjectMode has a single member, PRODUCTION, with value 0, so default(ProjectMode) is
		/// also PRODUCTION.
		/// </summary>
		PRODUCTION,
	};
	
	/// <summary>
	/// APP_VERSION_NO is static readonly, while VIEW_APP_VER below is a plain static field that
	/// starts with the same text. Any code may assign VIEW_APP_VER at run time; APP_VERSION_NO
	/// keeps its value after the static initializer runs.
	/// </summary>
	public static readonly string APP_VERSION_NO = "1.0.2";
	public static string VIEW_APP_VER = "1.0.2";
	/// <summary>
	/// APP_FPS is static readonly, so it is read from this class at run time instead of being
	/// copied into callers. At 60 frames a second, one frame lasts about 16.7 milliseconds.
	/// </summary>
	public static readonly int APP_FPS = 60;
	public static string ANDROID_PUBLIC_KEY = String.Empty;
	
	/// <summary>
	/// A writable static that starts at PRODUCTION, the only named member of ProjectMode.
	/// </summary>
	public static Define.ProjectMode PROJECT_MODE = Define.ProjectMode.PRODUCTION;
	
	/// <summary>
	/// This returns the GAME_SERVER setting when set, else the production address. PROJECT_MODE
	/// and the TEST/DEVEL addresses below are not consulted here, so changing the mode does not
	/// change where requests go.
	/// </summary>
	public static string BASE_URL
	{ 
		// The getter runs on every read, so each access calls GetEnvironmentVariable again and
		// picks up a change to the process environment on the next read.
		get 
		{ 
			// GetEnvironmentVariable returns null when the variable is not defined, and the ??
			// operator then falls through to BASE_URL_PRODUCTION.
			return System.Environment.GetEnvironmentVariable ("GAME_SERVER") ?? BASE_URL_PRODUCTION;
		} 
	}	
	/// <summary>
	/// BASE_URL_PRODUCTION is declared after BASE_URL, but it is read only inside the getter, which
	/// runs after all static initializers have finished, so the declaration order here does not
	/// affect the result.
	/// </summary>
	public static readonly string BASE_URL_PRODUCTION = "https://api.game.example/";
	/// <summary>
	/// All three server addresses end with a slash, so appending a path that has no leading slash
	/// gives exactly one separator between them.
	/// </summary>
	public static readonly string BASE_URL_TEST       = "http://admintest.game.example:20080/";
	public static readonly string BASE_URL_DEVEL      = "http://admindevel.game.example:20080/";
	
	// 注意事項URL
	public static readonly string URL_CAUTION          = "http://www.game.example/official/trade.html";
	
	// 公式twitterアカウント
	public static readonly string URL_LANRITEC_TWIITER     = "https://twitter.com/example_official";
	
	// 公式webサイト
	public static readonly string URL_LANRITEC_WEB         = "http://www.game.example/official/guide.html";
	
	// ヘルプURL
	public static readonly string URL_HELP             = "http://www.game.example/official/guide.html";
	
	// アプリ各種ストアURL(最新アプリへ)
	public static readonly string URL_STORE_IOS        = "https://itunes.apple.com/ja/app/id000000000?mt=8";
	public static readonly string URL_STORE_ANDROID    = "https://play.google.com/store/apps/details?id=com.example.game";
	
	public static readonly string URL_LANRITEC_POLICY      = "http://www.game.example/official/terms.html";
	
	// お知らせURL
	public static readonly string URL_INFO_JP = "http://news.game.example:20080/info/info_jp.html";
	/// <summary>
	/// Per-language notice pages for JP, EN and KO, matching the three LANGUAGE_* constants; each
	/// is a separate static readonly string.
	/// </summary>
	public static readonly string URL_INFO_EN = "http://news.game.example:20080/info/info_en.html";
	public static readonly string URL_INFO_KO = "http://news.game.example:20080/info/info_cr.html";
	
	// AP回復時間(秒)
	public static readonly int AP_HEAL_TIME = 60 * 3;
	
	// レアコイン自動変換価値
	public static readonly int BACK_RARECOIN_RARE_2 = 10;
	/// <summary>
	/// Rare coin values 10, 30 and 60 for the three rarities named in the fields, each static
	/// readonly. Their ratio from lowest to highest is 1 to 3 to 6.
	/// </summary>
	public static readonly int BACK_RARECOIN_RARE_3 = 30;
	public static readonly int BACK_RARECOIN_RARE_4 = 60;
	
	/// <summary>
	/// Keys for saved settings. PREFS_KEY_TERMINAL_ID has the same text, "t_terminal_id", as
	/// HEADER_KEY_T_TERMINAL_ID and RESULT_KEY_TERMINAL_ID further down; they are separate fields,
	/// so changing one text does not change the others.
	/// </summary>
	public static readonly string PREFS_KEY_TERMINAL_ID      = "t_terminal_id";
	public static readonly string PREFS_KEY_TUTORIAL_FINISH  = "tutorial_finish";
	public static readonly string PREFS_KEY_USER_ID          = "user_id";
	public static readonly string PREFS_KEY_USER_NAME        = "user_name";
	public static readonly string PREFS_KEY_FRIEND_CHARA_ID  = "friend_chara_id";
	public static readonly string PREFS_KEY_FRIEND_CHARA_TYPE= "friend_chara_TYPE";
	public static readonly string PREFS_KEY_PET_ID           = "pet_id";
	/// <summary>
	/// Keys in the DEVEL group. The JSON keys below prepend "json_" to the same table names used by
	/// the RESULT_KEY_M_* keys, so "json_m_chara" pairs with RESULT_KEY_M_CHARA's "m_chara".
	/// </summary>
	public static readonly string PREFS_KEY_DEVEL_VERSION    = "devel_version";
	public static readonly string PREFS_KEY_DEVEL_CHARA_LEVEL= "devel_chara_level";
	public static readonly string PREFS_KEY_DEVEL_JSON_MCHARA        = "json_m_chara";
	public static readonly string PREFS_KEY_DEVEL_JSON_MENEMY        = "json_m_enemy";
	public static readonly string PREFS_KEY_DEVEL_JSON_MPET          = "json_m_pet";
	public static readonly string PREFS_KEY_DEVEL_JSON_MSKILL        = "json_m_skill";
	public static readonly string PREFS_KEY_DEVEL_JSON_MWAVE         = "json_m_wave";
	public static readonly string PREFS_KEY_DEVEL_JSON_MRUSH         = "json_m_rush";
	/// <summary>
	/// Key for the chosen deck number; MAX_DECK above is 5.
	/// </summary>
	public static readonly string PREFS_KEY_DECK_NO          = "deck_no";
	/// <summary>
	/// Sort keys for the three lists whose codes are SORT_TYPE_CHARA, SORT_TYPE_PET and
	/// SORT_TYPE_ACCESSORY.
	/// </summary>
	public static readonly string PREFS_KEY_SORT_TYPE_CHARA  = "sort_type_chara";
	public static readonly string PREFS_KEY_SORT_TYPE_PET    = "sort_type_pet";
	public static readonly string PREFS_KEY_SORT_TYPE_ACCESSORY = "sort_type_accessory";
	/// <summary>
	/// PREFS_KEY_COMIC + n, for n from 1 to PREFS_KEY_COMIC_MAX, gives the same strings as the
	/// numbered fields below: "comic_" + 7 is "comic_7", equal to PREFS_KEY_COMIC_7. Numbering
	/// starts at 1, so a loop from 0 needs n = i + 1.
	/// </summary>
	public static readonly string PREFS_KEY_COMIC                      = "comic_";
	public static readonly string PREFS_KEY_COMIC_1                      = "comic_1";
	public static readonly string PREFS_KEY_COMIC_2                      = "comic_2";
	public static readonly string PREFS_KEY_COMIC_3                      = "comic_3";
	public static readonly string PREFS_KEY_COMIC_4                      = "comic_4";
	public static readonly string PREFS_KEY_COMIC_5                      = "comic_5";
	public static readonly string PREFS_KEY_COMIC_6                      = "comic_6";
	public static readonly string PREFS_KEY_COMIC_7                      = "comic_7";
	public static readonly string PREFS_KEY_COMIC_8                      = "comic_8";
	public static readonly string PREFS_KEY_COMIC_9                      = "comic_9";
	public static readonly string PREFS_KEY_COMIC_10                      = "comic_10";
	public static readonly string PREFS_KEY_COMIC_11                      = "comic_11";
	public static readonly string PREFS_KEY_COMIC_12                      = "comic_12";
	public static readonly string PREFS_KEY_COMIC_13                      = "comic_13";
	public static readonly string PREFS_KEY_COMIC_14                      = "comic_14";
	public static readonly string PREFS_KEY_COMIC_15                      = "comic_15";
	public static readonly string PREFS_KEY_COMIC_16                      = "comic_16";
	/// <summary>
	/// 16, the count of numbered comic keys above (_1 to _16). COMIC_POPUPLIST_TEXTS further down
	/// has length 17, covering indexes 0 to 16.
	/// </summary>
	public static readonly int PREFS_KEY_COMIC_MAX = 16;
	
	/// <summary>
	/// Keys for the damage display and the BGM, SE and voice volumes.
	/// </summary>
	public static readonly string PREFS_KEY_ON_DAMAGE        = "on_damage";
	public static readonly string PREFS_KEY_VOL_BGM          = "vol_bgm";
	public static readonly string PREFS_KEY_VOL_SE           = "vol_se";
	public static readonly string PREFS_KEY_VOL_VOICE        = "vol_voice";
	/// <summary>
	/// Key for the language setting; the language values defined in this class are the LANGUAGE_*
	/// strings.
	/// </summary>
	public static readonly string PREFS_KEY_LANGUAGE         = "language";
	/// <summary>
	/// Keys for purchase data: product id, payload, receipt, signed data and signature, one string
	/// each.
	/// </summary>
	public static readonly string PREFS_KEY_PRODUCT_ID       = "product_id";
	public static readonly string PREFS_KEY_PAYLOAD          = "payload";
	public static readonly string PREFS_KEY_RECEIPT          = "receipt";
	public static readonly string PREFS_KEY_SIGNED_DADA      = "signed_data";
	public static readonly string PREFS_KEY_SIGNATURE        = "signature";
	/// <summary>
	/// Key for the chara id saved for evolution; EVOL_LEVEL_LIMIT above is 50.
	/// </summary>
	public static readonly string PREFS_KEY_EVOL_CHARA_ID    = "evol_chara_id";
	/// <summary>
	/// Key "wait_tips" for a tip number.
	/// </summary>
	public static readonly string PREFS_KEY_WAIT_TIPS_NO    = "wait_tips";
	
	// シーン
	public static readonly string SCENE_LOGO             = "logo";
	/// <summary>
	/// Scene names equal the scene file names without folder or ".unity", as in SCENE_QUEST "quest"
	/// and SCENE_PATH_QUEST "quest/quest.unity". Unity can load a scene by that bare file name.
	/// </summary>
	public static readonly string SCENE_USER_REGIST      = "regist_user";
	public static readonly string SCENE_TITLE            = "title";
	public static readonly string SCENE_MYPAGE           = "mypage";
	public static readonly string SCENE_QUEST            = "quest";
	public static readonly string SCENE_QUEST_BATTLE     = "quest_battle";
	public static readonly string SCENE_UNIT             = "unit";
	public static readonly string SCENE_ONLINE           = "online";
	public static readonly string SCENE_SHOP             = "shop";
	public static readonly string SCENE_GACHA            = "gacha";
	public static readonly string SCENE_ONLINE_BATTLE    = "online_battle";
	public static readonly string SCENE_TUTORIAL         = "tutorial";
	public static readonly string SCENE_TUTORIAL_BATTLE  = "tutorial_battle";
	public static readonly string SCENE_MENU             = "menu";
	/// <summary>
	/// Every scene name above has a matching path in BUILD_SCENES, including SCENE_GUILD with
	/// "guild/guild.unity".
	/// </summary>
	public static readonly string SCENE_GUILD            = "guild";
	
	/// <summary>
	/// Ends with a slash, so a prefab name can be appended directly to form a full path.
	/// </summary>
	public static readonly string SCENE_PREFAB_PATH         = "Prefabs/UI/ja/Panel/";
	
	/// <summary>
	/// The path fields are private and used only to build BUILD_SCENES. SCENE_PATH ends with a
	/// slash, and each file part is relative to it.
	/// </summary>
	private static readonly string SCENE_PATH             = "Assets/Scenes/";
	private static readonly string SCENE_PATH_LOGO        = "logo.unity";
	private static readonly string SCENE_PATH_USER_REGIST = "regist_user.unity";
	private static readonly string SCENE_PATH_TITLE       = "title.unity";
	private static readonly string SCENE_PATH_MYPAGE      = "mypage.unity";
	/// <summary>
	/// Some scenes sit in a subfolder named after the scene, as "quest/quest.unity", while logo,
	/// regist_user, title, mypage and shop sit directly under SCENE_PATH.
	/// </summary>
	private static readonly string SCENE_PATH_QUEST       = "quest/quest.unity";
	private static readonly string SCENE_PATH_QUEST_BATTLE= "quest/quest_battle.unity";
	private static readonly string SCENE_PATH_UNIT        = "unit/unit.unity";
	private static readonly string SCENE_PATH_GUILD       = "guild/guild.unity";
	private static readonly string SCENE_PATH_ONLINE      = "online/online.unity";
	private static readonly string SCENE_PATH_SHOP        = "shop.unity";
	private static readonly string SCENE_PATH_GACHA       = "gacha/gacha.unity";
	private static readonly string SCENE_PATH_ONLINE_BATTLE= "online/online_battle.unity";
	private static readonly string SCENE_PATH_TUTORIAL    = "tutorial/tutorial.unity";
	private static readonly string SCENE_PATH_TUTORIAL_BATTLE  = "tutorial/tutorial_battle.unity";
	private static readonly string SCENE_PATH_MENU        = "menu/menu.unity";
	
	/// <summary>
	/// Fifteen entries, each SCENE_PATH plus one file part: "Assets/Scenes/" + "quest/quest.unity"
	/// gives "Assets/Scenes/quest/quest.unity". Static initializers run in textual order, so the
	/// path fields above are already set; placed above them, each entry would be built from null
	/// strings and come out as only the file part. readonly fixes the array reference, not its
	/// elements.
	/// </summary>
	public static readonly string[]       BUILD_SCENES    =
	{
		SCENE_PATH + SCENE_PATH_LOGO,
		SCENE_PATH + SCENE_PATH_USER_REGIST,
		SCENE_PATH + SCENE_PATH_TITLE,
		SCENE_PATH + SCENE_PATH_MYPAGE,
		SCENE_PATH + SCENE_PATH_QUEST,
		SCENE_PATH + SCENE_PATH_QUEST_BATTLE,
		SCENE_PATH + SCENE_PATH_UNIT,
		SCENE_PATH + SCENE_PATH_GUILD,
		SCENE_PATH + SCENE_PATH_ONLINE,
		SCENE_PATH + SCENE_PATH_SHOP,
		SCENE_PATH + SCENE_PATH_GACHA,
		SCENE_PATH + SCENE_PATH_ONLINE_BATTLE,
		SCENE_PATH + SCENE_PATH_TUTORIAL,
		SCENE_PATH + SCENE_PATH_TUTORIAL_BATTLE,
		SCENE_PATH + SCENE_PATH_MENU,
	};

	/// <summary>
	/// Header key names. HEADER_KEY_T_TERMINAL_ID and HEADER_KEY_APP_VER have the same text as
	/// RESULT_KEY_TERMINAL_ID and RESULT_KEY_APP_VER further down.
	/// </summary>
	public static readonly string       HEADER_KEY_T_TERMINAL_ID          = "t_terminal_id";
	public static readonly string       HEADER_KEY_TERMINAL_TYPE          = "terminal_type";
	public static readonly string       HEADER_KEY_APP_VER                = "app_ver";
	public static readonly string       HEADER_KEY_OS_VERSION             = "osversion";
	public static readonly string       HEADER_KEY_DEVICEMODEL            = "devicemodel";
	
	// APIレスポンスで使用するKey
	public static readonly string       RESULT_KEY_DATA                   = "data_list";
	/// <summary>
	/// Response field names. Only the string must match the response; the field name is free, so
	/// changing the string changes what is looked up.
	/// </summary>
	public static readonly string       RESULT_KEY_NOW_TIME               = "now_time";
	public static readonly string       RESULT_KEY_ERROR_CODE             = "error_code";
	public static readonly string       RESULT_KEY_IS_APP_UPDATE          = "is_app_update";
	public static readonly string       RESULT_KEY_APP_VER                = "app_ver";
	public static readonly string       RESULT_KEY_IS_CONTENTS_UPDATE     = "is_contents_update";
	/// <summary>
	/// Field names for the next difficulty and the reward id and type.
	/// </summary>
	public static readonly string       RESULT_KEY_RET_NEXT_DIFF          = "ret_next_diff";
	public static readonly string       RESULT_KEY_REWARD_ID              = "reward_id";
	public static readonly string       RESULT_KEY_REWARD_TYPE            = "reward_type";
	
	/// <summary>
	/// Same text, "t_terminal_id", as the prefs and header keys for the terminal id.
	/// </summary>
	public static readonly string       RESULT_KEY_TERMINAL_ID               = "t_terminal_id";
	public static readonly string       RESULT_KEY_NAME                  = "name";
	
	/// <summary>
	/// Keys starting with "m_", listed mostly in alphabetical order. The DEVEL JSON prefs keys
	/// reuse several of these names with "json_" in front.
	/// </summary>
	public static readonly string       RESULT_KEY_M_ACCESSORIES               = "m_accessories";
	public static readonly string       RESULT_KEY_M_BANNER               = "m_banner";
	public static readonly string       RESULT_KEY_M_CHARA                = "m_chara";
	public static readonly string       RESULT_KEY_M_CHARA_AWAKE          = "m_chara_awake";
	public static readonly string       RESULT_KEY_M_CHARA_STATUS         = "m_chara_status";
	public static readonly string       RESULT_KEY_M_DEFINE               = "m_define";
	public static readonly string       RESULT_KEY_M_DOWNLOAD_CONTENTS    = "m_download_contents";
	public static readonly string       RESULT_KEY_M_DROP                 = "m_drop";
	public static readonly string       RESULT_KEY_M_ENEMY                = "m_enemy";
	public static readonly string       RESULT_KEY_M_ERROR                = "m_error";
	public static readonly string       RESULT_KEY_M_EVOLUTION            = "m_evolution";
	public static readonly string       RESULT_KEY_M_GACHA                = "m_gacha";
	public static readonly string       RESULT_KEY_M_GACHA_DATA           = "m_gacha_data";
	public static readonly string       RESULT_KEY_M_HELP                 = "m_help";
	public static readonly string       RESULT_KEY_M_ITEM                 = "m_item";
	public static readonly string       RESULT_KEY_M_NEXT_QUEST           = "m_next_quest";
	public static readonly string       RESULT_KEY_M_NG_WORD              = "m_ng_word";
	public static readonly string       RESULT_KEY_M_PAYMENT_LIMIT        = "m_payment_limit";
	public static readonly string       RESULT_KEY_M_PET                  = "m_pet";
	public static readonly string       RESULT_KEY_M_QUEST                = "m_quest";
	public static readonly string       RESULT_KEY_M_RARE                 = "m_rare";
	public static readonly string       RESULT_KEY_M_RARE_COIN_SHOP       = "m_rare_coin_shop";
	public static readonly string       RESULT_KEY_M_RECIPIENT            = "m_recipient";
	public static readonly string       RESULT_KEY_M_REWARD               = "m_reward";
	public static readonly string       RESULT_KEY_M_REWARD_PRESENT        = "m_reward_present";
	public static readonly string       RESULT_KEY_M_RUSH                 = "m_rush";
	public static readonly string       RESULT_KEY_M_WAVE                 = "m_wave";
	public static readonly string       RESULT_KEY_M_SHOP                 = "m_shop";
	public static readonly string       RESULT_KEY_M_SKILL                = "m_skill";
	public static readonly string       RESULT_KEY_M_SP                   = "m_sp";
	public static readonly string       RESULT_KEY_M_STAGE                = "m_stage";
	public static readonly string       RESULT_KEY_M_USER_STATUS          = "m_user_status";
	public static readonly string       RESULT_KEY_M_VERSION              = "m_version";
	public static readonly string       RESULT_KEY_M_WAIT_MESSAGE         = "m_wait_message";
	public static readonly string       RESULT_KEY_M_WEEKLY_MISSION       = "m_weekly_mission";
	
	/// <summary>
	/// Keys starting with "t_". Field names and strings can differ: RESULT_KEY_T_RECIPT holds
	/// "t_receipt".
	/// </summary>
	public static readonly string       RESULT_KEY_T_ACCESSORIES          = "t_accessories";
	public static readonly string       RESULT_KEY_T_ACCOUNT              = "t_account";
	public static readonly string       RESULT_KEY_T_CHARA                = "t_chara";
	public static readonly string       RESULT_KEY_T_DECK                 = "t_deck";
	public static readonly string       RESULT_KEY_T_DEVICE               = "t_device";
	public static readonly string       RESULT_KEY_T_DIA_LOG              = "t_dia_log";
	public static readonly string       RESULT_KEY_T_GACHA_LOG            = "t_gacha_log";
	/// <summary>
	/// The guild keys all start with "t_guild_".
	/// </summary>
	public static readonly string       RESULT_KEY_T_GUILD_BATTLE        = "t_guild_battle";
	public static readonly string       RESULT_KEY_T_GUILD_BATTLE_MEMBER  = "t_guild_battle_member";
	public static readonly string       RESULT_KEY_T_GUILD_CHAT           = "t_guild_chat";
	public static readonly string       RESULT_KEY_T_GUILD_INVITE         = "t_guild_invite";
	public static readonly string       RESULT_KEY_T_GUILD_INVITE_GROUP   = "t_guild_invite_group";
	public static readonly string       RESULT_KEY_T_GUILD_JOIN           = "t_guild_join";
	public static readonly string       RESULT_KEY_T_GUILD_MAIN           = "t_guild_main";
	public static readonly string       RESULT_KEY_T_GUILD_MEMBER         = "t_guild_member";
	public static readonly string       RESULT_KEY_T_INHERIT              = "t_inherit";
	public static readonly string       RESULT_KEY_T_INVITE               = "t_invite";
	public static readonly string       RESULT_KEY_T_ITEM                 = "t_item";
	public static readonly string       RESULT_KEY_T_LOGIN                = "t_login";
	public static readonly string       RESULT_KEY_T_ONLINE               = "t_online";
	public static readonly string       RESULT_KEY_T_ONLINE_SCORE_LOG     = "t_online_score_log";
	/// <summary>
	/// The weekly log key extends the score log key "t_online_score_log" with "_weekly".
	/// </summary>
	public static readonly string       RESULT_KEY_T_ONLINE_SCORE_WEEKLY_LOG         = "t_online_score_weekly_log";
	public static readonly string       RESULT_KEY_T_PAYMENT_LIMIT        = "t_payment_limit";
	public static readonly string       RESULT_KEY_T_PET                  = "t_pet";
	public static readonly string       RESULT_KEY_T_PRESENT              = "t_present";
	public static readonly string       RESULT_KEY_T_QUEST                = "t_quest";
	public static readonly string       RESULT_KEY_T_QUEST_DROP           = "t_quest_drop";
	public static readonly string       RESULT_KEY_T_RECIPT               = "t_receipt";
	public static readonly string       RESULT_KEY_T_REWARD               = "t_reward";
	public static readonly string       RESULT_KEY_T_USER                 = "t_user";
	public static readonly string       RESULT_KEY_T_USER_LOG             = "t_user_log";
	public static readonly string       RESULT_KEY_T_WEEKLY_MISSION       = "t_weekly_mission";
	
	/// <summary>
	/// Leader keys. Three end in "_chara"; RESULT_KEY_T_FRINED_LEADER holds "t_friend_leader",
	/// without that ending.
	/// </summary>
	public static readonly string       RESULT_KEY_T_FRINED_LEADER        = "t_friend_leader";
	public static readonly string       RESULT_KEY_T_HELP_LEADER          = "t_help_leader_chara";
	public static readonly string       RESULT_KEY_T_OTHER_LEADER         = "t_other_leader_chara";
	public static readonly string       RESULT_KEY_T_GUILD_LEADER         = "t_guild_leader_chara";
	
	/// <summary>
	/// Field name for the treasure reward; the string is "tresure_reward".
	/// </summary>
	public static readonly string       RESULT_KEY_TRESURE_REWARD         = "tresure_reward";
	
	public static readonly string 		RESULT_KEY_AREA_REWARD			  = "area_reward";
	
	/// <summary>
	/// Field name for the online reward.
	/// </summary>
	public static readonly string		RESULT_KEY_ONLINE_REWARD		  = "online_reward";
	
	public static readonly string       RESULT_KEY_EVOL_RESULT            = "evol_result";
	
	/// <summary>
	/// The string "player_num" does not start with "online", though the field name does.
	/// </summary>
	public static readonly string       RESULT_KEY_ONLINE_PLAYER_NUM      = "player_num";
	
	/// <summary>
	/// Each string is "other_" plus a t_ table name: "other_" + "t_chara" gives "other_t_chara",
	/// the value of RESULT_KEY_OTHER_T_CHARA.
	/// </summary>
	public static readonly string       RESULT_KEY_OTHER_T_USER           = "other_t_user";
	public static readonly string       RESULT_KEY_OTHER_T_CHARA          = "other_t_chara";
	public static readonly string       RESULT_KEY_OTHER_T_PET          = "other_t_pet";
	public static readonly string       RESULT_KEY_OTHER_T_ACCESSORIES          = "other_t_accessories";
	
	/// <summary>
	/// Same pattern with the "awake_" prefix: "awake_" + "t_pet" is "awake_t_pet".
	/// </summary>
	public static readonly string       RESULT_KEY_AWAKE_T_CHARA          = "awake_t_chara";
	public static readonly string       RESULT_KEY_AWAKE_T_PET          = "awake_t_pet";
	public static readonly string       RESULT_KEY_AWAKE_T_ACCESSORIES          = "awake_t_accessories";
	
	public static readonly string       RESULT_KEY_LOGIN_RESULT           = "login_result";
	
	/// <summary>
	/// Field names for reward data; RESULT_KEY_REWARD_KIND is "reward_kind", distinct from
	/// RESULT_KEY_REWARD_TYPE "reward_type" above.
	/// </summary>
	public static readonly string       RESULT_KEY_REWARD_RESULT          = "reward_result";
	public static readonly string       RESULT_KEY_REWARD_KIND            = "reward_kind";
	public static readonly string		RESULT_KEY_REWARD_GACHA           = "reward_gacha";
	
	/// <summary>
	/// Its string is "trade_reward", with the words in the reverse order of the field name.
	/// </summary>
	public static readonly string		RESULT_KEY_REWARD_TRADE			  = "trade_reward";

        

	// バトルのドット１ドット数
	public static readonly float BATTLE_FIELD_DOT = 1.0f;

	// バトルの味方キャラの配置座標
	public static readonly float BATTLE_CHARA_POINT_X = BATTLE_FIELD_DOT * -350;
	// 味方キャラのpositionX アイテム使用初期位置
	public static readonly float BATTLE_ONLINE_CHARA_POINT_X = 1600 * 1 - 118;
	// 相手キャラのpositionX アイテム使用初期位置
	public static readonly float BATTLE_ONLINE_OTHER_POINT_X = 2182;
	
	// バトル背景画像の横サイズ
	public static readonly int BATTLE_BG_WIDTH = 1600;
	// バトルで右に限界まで進んだ位置座標
	public static readonly int BATTLE_RIGHT_LIMIT = 4081;
	// バトルで左に限界まで進んだ時の座標
	public static readonly int BATTLE_LEFT_LIMIT = -464;
	// バトルで消滅する時間
	public static readonly int BATTLE_KB_OUT_TIME = 300;
	
	/// <summary>
	/// The battle coordinates above are static readonly and computed at load: BATTLE_CHARA_POINT_X
	/// is 1.0 × -350 = -350, and BATTLE_ONLINE_CHARA_POINT_X is 1600 × 1 - 118 = 1482. The span
	/// from BATTLE_LEFT_LIMIT (-464) to BATTLE_RIGHT_LIMIT (4081) is 4545. BATTLE_FIELD_DOT must
	/// stay above BATTLE_CHARA_POINT_X; read before its initializer ran, it would be 0 and the
	/// point would be 0.
	/// </summary>
	public static readonly float BATTLE_LAST_SPURT = 0.5f;
	/// <summary>
	/// 120 frames; at APP_FPS of 60 that is 2 seconds.
	/// </summary>
	public static readonly int ATK_FRAME_MIN = 120;
	
	/// <summary>
	/// Equal to KIND_HEAL (2), but static readonly, so it is not a compile-time constant and cannot
	/// be a case label.
	/// </summary>
	public static readonly int CHARA_KIND_HEAL = 2;

	

	// Spineのアニメーション名
	public static readonly string[] MOTIONS = { "1_wait", "2_run", "3_attack", "4_spattack", "5_damage", "6_retreat" };


	/// <summary>
	/// Each property calls Localization.Get with a key that equals the property name. The text is
	/// fetched on every read and not stored, so renaming the property is harmless but changing the
	/// string changes which entry is read.
	/// </summary>
	public static string DETAIL_SPD_VERY_SLOW { get { return Localization.Get("DETAIL_SPD_VERY_SLOW"); }}
	public static string DETAIL_SPD_SLOW { get { return Localization.Get("DETAIL_SPD_SLOW"); }}
	public static string DETAIL_SPD_NORMAL { get { return Localization.Get("DETAIL_SPD_NORMAL"); }}
	public static string DETAIL_SPD_FAST { get { return Localization.Get("DETAIL_SPD_FAST"); }}
	public static string DETAIL_SPD_VERY_FAST { get { return Localization.Get("DETAIL_SPD_VERY_FAST"); }}

	/// <summary>
	/// Five attack labels, from very slow to very fast, in the same scheme as the speed labels.
	/// </summary>
	public static string DETAIL_ATK_VERY_SLOW { get { return Localization.Get("DETAIL_ATK_VERY_SLOW"); }}
	public static string DETAIL_ATK_SLOW { get { return Localization.Get("DETAIL_ATK_SLOW"); }}
	public static string DETAIL_ATK_NORMAL { get { return Localization.Get("DETAIL_ATK_NORMAL"); }}
	public static string DETAIL_ATK_FAST { get { return Localization.Get("DETAIL_ATK_FAST"); }}
	public static string DETAIL_ATK_VERY_FAST { get { return Localization.Get("DETAIL_ATK_VERY_FAST"); }}

	/// <summary>
	/// Four reach labels: short, normal, long and HILONG.
	/// </summary>
	public static string DETAIL_REACH_SHORT { get { return Localization.Get("DETAIL_REACH_SHORT"); }}
	public static string DETAIL_REACH_NORMAL { get { return Localization.Get("DETAIL_REACH_NORMAL"); }}
	public static string DETAIL_REACH_LONG { get { return Localization.Get("DETAIL_REACH_LONG"); }}
	public static string DETAIL_REACH_HILONG { get { return Localization.Get("DETAIL_REACH_HILONG"); }}

	/// <summary>
	/// These plain static fields hold fixed text. DETAIL_KIND below does not read them:
	/// DETAIL_KIND[1] calls Localization.Get("DETAIL_KIND_1"), whose key text equals this field's
	/// name, but the field itself is used only where code reads it directly.
	/// </summary>
	public static string DETAIL_KIND_0 = string.Empty;
	public static string DETAIL_KIND_1 = "近距離";
	public static string DETAIL_KIND_2 = "遠距離";
	public static string DETAIL_KIND_3 = "回復";
	/// <summary>
	/// Length 4 covers indexes 0 to 3, the same count as the four DETAIL_KIND_n fields above.
	/// </summary>
	public static Define.LocalizeStrArray DETAIL_KIND = new Define.LocalizeStrArray( "DETAIL_KIND_", 4 );
	/// <summary>
	/// Separate keys for the short, long and heal kinds, read through Localization on each access.
	/// </summary>
	public static string DETAIL_KIND_SHORT { get { return Localization.Get("DETAIL_KIND_SHORT"); }}
	public static string DETAIL_KIND_LONG { get { return Localization.Get("DETAIL_KIND_LONG"); }}
	public static string DETAIL_KIND_HEAL { get { return Localization.Get("DETAIL_KIND_HEAL"); }}

	/// <summary>
	/// Fixed texts for indexes 0 to 3; ACCESSORIES_KIND_STR builds the keys
	/// "ACCESSORIES_KIND_STR_0" to "_3" and reads them through Localization instead of these
	/// fields.
	/// </summary>
	public static string ACCESSORIES_KIND_STR_0 = string.Empty;
	public static string ACCESSORIES_KIND_STR_1 = "攻撃力";
	public static string ACCESSORIES_KIND_STR_2 = "体力";
	public static string ACCESSORIES_KIND_STR_3 = "攻撃頻度";
	public static Define.LocalizeStrArray ACCESSORIES_KIND_STR = new Define.LocalizeStrArray( "ACCESSORIES_KIND_STR_", 4 );

	/// <summary>
	/// Fixed texts for three grades plus an empty index 0. ACCESSORIES_RARE_STR[2] asks
	/// Localization for the key "ACCESSORIES_RARE_STR_2".
	/// </summary>
	public static string ACCESSORIES_RARE_STR_0 = string.Empty;
	public static string ACCESSORIES_RARE_STR_1 = "アップ";
	public static string ACCESSORIES_RARE_STR_2 = "大アップ";
	public static string ACCESSORIES_RARE_STR_3 = "特大アップ";
	public static Define.LocalizeStrArray ACCESSORIES_RARE_STR = new Define.LocalizeStrArray( "ACCESSORIES_RARE_STR_", 4 );

	/// <summary>
	/// Popup and error texts, each read from Localization with a key equal to the property name.
	/// </summary>
	public static string ERROR_STR_EVOL_ENOUGH { get { return Localization.Get("ERROR_STR_EVOL_ENOUGH"); }}
	public static string POPUP_MES_ERROR_TITLE { get { return Localization.Get("POPUP_MES_ERROR_TITLE"); }}
	public static string POPUP_MES_ERROR_DETAIL { get { return Localization.Get("POPUP_MES_ERROR_DETAIL"); }}
	public static string POPUP_MES_ERROR { get { return Localization.Get("POPUP_MES_ERROR"); }}
	public static string POPUP_MES_DL_START { get { return Localization.Get("POPUP_MES_DL_START"); }}
	public static string POPUP_MES_DL_END { get { return Localization.Get("POPUP_MES_DL_END"); }}
	public static string POPUP_MES_CONECTING { get { return Localization.Get("POPUP_MES_CONECTING"); }}
	public static string POPUP_MES_NGWORD_NAME { get { return Localization.Get("POPUP_MES_NGWORD_NAME"); }}
	public static string POPUP_MES_NAME_CONFIRM { get { return Localization.Get("POPUP_MES_NAME_CONFIRM"); }}
	public static string POPUP_MES_INIT_CHARA_CONFIRM { get { return Localization.Get("POPUP_MES_INIT_CHARA_CONFIRM"); }}
	public static string POPUP_MES_CHARA_LIST_TITLE { get { return Localization.Get("POPUP_MES_CHARA_LIST_TITLE"); }}
	public static string POPUP_MES_CHARA_LEADER_TITLE { get { return Localization.Get("POPUP_MES_CHARA_LEADER_TITLE"); }}
	public static string POPUP_MES_CHARA_LEADER_DETAIL { get { return Localization.Get("POPUP_MES_CHARA_LEADER_DETAIL"); }}
	public static string POPUP_MES_CHARA_STRONG_TITLE { get { return Localization.Get("POPUP_MES_CHARA_STRONG_TITLE"); }}
	public static string POPUP_MES_CHARA_STRONG_DETAIL { get { return Localization.Get("POPUP_MES_CHARA_STRONG_DETAIL"); }}
	/// <summary>
	/// The number in the name matches API_ERROR_DETAIL_110004 further down, so both carry the same
	/// server code.
	/// </summary>
	public static string POPUP_MES_CHARA_STRONG_ERROR_110004 { get { return Localization.Get("POPUP_MES_CHARA_STRONG_ERROR_110004"); }}
	public static string POPUP_MES_CHARA_EVOL_TITLE { get { return Localization.Get("POPUP_MES_CHARA_EVOL_TITLE"); }}
	public static string POPUP_MES_CHARA_EVOL_DETAIL { get { return Localization.Get("POPUP_MES_CHARA_EVOL_DETAIL"); }}
	/// <summary>
	/// The codes 110008 and 110026 here match API_ERROR_DETAIL_110008 and API_ERROR_DETAIL_110026.
	/// </summary>
	public static string POPUP_MES_CHARA_EVOL_ERROR_110008 { get { return Localization.Get("POPUP_MES_CHARA_EVOL_ERROR_110008"); }}
	public static string POPUP_MES_CHARA_EVOL_ERROR_110026 { get { return Localization.Get("POPUP_MES_CHARA_EVOL_ERROR_110026"); }}
	public static string POPUP_MES_CHARA_PET_TITLE { get { return Localization.Get("POPUP_MES_CHARA_PET_TITLE"); }}
	public static string POPUP_MES_CHARA_PET_DETAIL_SET { get { return Localization.Get("POPUP_MES_CHARA_PET_DETAIL_SET"); }}
	public static string POPUP_MES_CHARA_PET_DETAIL_UNSET { get { return Localization.Get("POPUP_MES_CHARA_PET_DETAIL_UNSET"); }}
	/// <summary>
	/// Reads the key "PET_LIST_NONE", not a key named after the property, unlike the properties
	/// around it; renaming that key in the localization data requires changing this string.
	/// </summary>
	public static string POPUP_MES_CHARA_PET_NONE { get { return Localization.Get("PET_LIST_NONE"); }}
	public static string POPUP_MES_CHARA_SELL_TITLE { get { return Localization.Get("POPUP_MES_CHARA_SELL_TITLE"); }}
	public static string POPUP_MES_CHARA_SELL_DETAIL { get { return Localization.Get("POPUP_MES_CHARA_SELL_DETAIL"); }}
	public static string POPUP_MES_CHARA_SELL_ERROR { get { return Localization.Get("POPUP_MES_CHARA_SELL_ERROR"); }}
	public static string POPUP_MES_EQUIP_ACCE_TITLE { get { return Localization.Get("POPUP_MES_EQUIP_ACCE_TITLE"); }}
	public static string POPUP_MES_EQUIP_ACCE_DETAIL { get { return Localization.Get("POPUP_MES_EQUIP_ACCE_DETAIL"); }}
	public static string POPUP_MES_CHARA_PARTY_ERROR { get { return Localization.Get("POPUP_MES_CHARA_PARTY_ERROR"); }}
	public static string POPUP_MES_PROFILE_TITLE { get { return Localization.Get("POPUP_MES_PROFILE_TITLE"); }}
	/// <summary>
	/// Profile errors 107001, 107002, 107003, 107007 and 107008 share their numbers with
	/// API_ERROR_DETAIL_1070xx.
	/// </summary>
	public static string POPUP_MES_PROFILE_ERROR_107001 { get { return Localization.Get("POPUP_MES_PROFILE_ERROR_107001"); }}
	public static string POPUP_MES_PROFILE_ERROR_107002 { get { return Localization.Get("POPUP_MES_PROFILE_ERROR_107002"); }}
	public static string POPUP_MES_PROFILE_ERROR_107003 { get { return Localization.Get("POPUP_MES_PROFILE_ERROR_107003"); }}
	public static string POPUP_MES_PROFILE_ERROR_107007 { get { return Localization.Get("POPUP_MES_PROFILE_ERROR_107007"); }}
	public static string POPUP_MES_PROFILE_ERROR_107008 { get { return Localization.Get("POPUP_MES_PROFILE_ERROR_107008"); }}
	public static string POPUP_MES_PRESENT_TITLE { get { return Localization.Get("POPUP_MES_PRESENT_TITLE"); }}
	public static string POPUP_MES_PRESENT_DETAIL { get { return Localization.Get("POPUP_MES_PRESENT_DETAIL"); }}
	/// <summary>
	/// Present errors 102001 and 102002 match API_ERROR_DETAIL_102001 and 102002.
	/// </summary>
	public static string POPUP_MES_PRESENT_ERROR_102001 { get { return Localization.Get("POPUP_MES_PRESENT_ERROR_102001"); }}
	public static string POPUP_MES_PRESENT_ERROR_102002 { get { return Localization.Get("POPUP_MES_PRESENT_ERROR_102002"); }}
	public static string POPUP_MES_SHOP_TITLE { get { return Localization.Get("POPUP_MES_SHOP_TITLE"); }}
	public static string POPUP_MES_SHOP_DIA_DETAIL { get { return Localization.Get("POPUP_MES_SHOP_DIA_DETAIL"); }}
	public static string POPUP_MES_SHOP_DIA_BUY_DETAIL { get { return Localization.Get("POPUP_MES_SHOP_DIA_BUY_DETAIL"); }}
	public static string POPUP_MES_SHOP_EXTEND_DETAIL { get { return Localization.Get("POPUP_MES_SHOP_EXTEND_DETAIL"); }}
	public static string POPUP_MES_SHOP_EXTEND_BUY_DETAIL { get { return Localization.Get("POPUP_MES_SHOP_EXTEND_BUY_DETAIL"); }}
	public static string POPUP_MES_SHOP_ERROR { get { return Localization.Get("POPUP_MES_SHOP_ERROR"); }}
	public static string POPUP_MES_SHOP_DIA { get { return Localization.Get("POPUP_MES_SHOP_DIA"); }}
	public static string POPUP_MES_SHOP_DIA_SUCCESS { get { return Localization.Get("POPUP_MES_SHOP_DIA_SUCCESS"); }}
	public static string POPUP_MES_SHOP_CANCEL { get { return Localization.Get("POPUP_MES_SHOP_CANCEL"); }}

	/// <summary>
	/// AP texts. AP_HEAL_TIME above is 60 × 3 = 180 seconds.
	/// </summary>
	public static string POPUP_MES_QUEST_NO_AP_TITLE { get { return Localization.Get("POPUP_MES_QUEST_NO_AP_TITLE"); }}
	public static string POPUP_MES_QUEST_NO_AP_DETAIL { get { return Localization.Get("POPUP_MES_QUEST_NO_AP_DETAIL"); }}
	public static string POPUP_MES_QUEST_AP_BUTTON_DETAIL { get { return Localization.Get("POPUP_MES_QUEST_AP_BUTTON_DETAIL"); }}
	public static string POPUP_MES_AP_MAX_DETAIL { get { return Localization.Get("POPUP_MES_AP_MAX_DETAIL"); }}
	public static string POPUP_MES_AP_RECOVER { get { return Localization.Get("POPUP_MES_AP_RECOVER"); }}

	/// <summary>
	/// BP texts, the same set as the AP ones above with BP in place of AP.
	/// </summary>
	public static string POPUP_MES_QUEST_NO_BP_TITLE { get { return Localization.Get("POPUP_MES_QUEST_NO_BP_TITLE"); }}
	public static string POPUP_MES_QUEST_NO_BP_DETAIL { get { return Localization.Get("POPUP_MES_QUEST_NO_BP_DETAIL"); }}
	public static string POPUP_MES_QUEST_BP_BUTTON_DETAIL { get { return Localization.Get("POPUP_MES_QUEST_BP_BUTTON_DETAIL"); }}
	public static string POPUP_MES_BP_MAX_DETAIL { get { return Localization.Get("POPUP_MES_BP_MAX_DETAIL"); }}
	public static string POPUP_MES_BP_RECOVER { get { return Localization.Get("POPUP_MES_BP_RECOVER"); }}

	public static string POPUP_MES_QUEST_RETIRE { get { return Localization.Get("POPUP_MES_QUEST_RETIRE"); }}

	/// <summary>
	/// Gacha texts for the ticket and diamond draws; POPUP_MES_GACHA_DIA_10 is the one named for
	/// GACHA_ROUND_TEN.
	/// </summary>
	public static string POPUP_MES_GACHA_TITLE { get { return Localization.Get("POPUP_MES_GACHA_TITLE"); }}
	public static string POPUP_MES_GACHA_TIKET { get { return Localization.Get("POPUP_MES_GACHA_TIKET"); }}
	public static string POPUP_MES_GACHA_TIKET_ERROR { get { return Localization.Get("POPUP_MES_GACHA_TIKET_ERROR"); }}
	public static string POPUP_MES_GACHA_DIA { get { return Localization.Get("POPUP_MES_GACHA_DIA"); }}
	public static string POPUP_MES_GACHA_DIA_10 { get { return Localization.Get("POPUP_MES_GACHA_DIA_10"); }}

	public static string POPUP_MES_QUEST_NO_DIA_TITLE { get { return Localization.Get("POPUP_MES_QUEST_NO_DIA_TITLE"); }}
	public static string POPUP_MES_QUEST_NO_DIA_DETAIL { get { return Localization.Get("POPUP_MES_QUEST_NO_DIA_DETAIL"); }}

	/// <summary>
	/// Rare coin shop texts; the shop kinds are RARECOINSHOP_KIND_CHARA, _PET and _ITEM.
	/// </summary>
	public static string POPUP_MES_RARECOINSHOP_TITLE { get { return Localization.Get("POPUP_MES_RARECOINSHOP_TITLE"); }}
	public static string POPUP_MES_RARECOINSHOP_DETAIL { get { return Localization.Get("POPUP_MES_RARECOINSHOP_DETAIL"); }}
	public static string POPUP_MES_RARECOINSHOP_TRADE_DETAIL { get { return Localization.Get("POPUP_MES_RARECOINSHOP_TRADE_DETAIL"); }}
	public static string POPUP_MES_RARECOINSHOP_ERROR { get { return Localization.Get("POPUP_MES_RARECOINSHOP_ERROR"); }}
	public static string POPUP_MES_RARECOINSHOP_ERROR_OK { get { return Localization.Get("POPUP_MES_RARECOINSHOP_ERROR_OK"); }}
	/// <summary>
	/// Purchase error texts; each is read fresh on every get.
	/// </summary>
	public static string POPUP_MES_PURCHASE_ERROR_REQUEST_LIST_FAILED { get { return Localization.Get("POPUP_MES_PURCHASE_ERROR_REQUEST_LIST_FAILED"); }}
	public static string POPUP_MES_PURCHASE_ERROR_PURCHASE_FAILED { get { return Localization.Get("POPUP_MES_PURCHASE_ERROR_PURCHASE_FAILED"); }}
	public static string POPUP_MES_PURCHASE_ERROR_PURCHASE_CANCEL { get { return Localization.Get("POPUP_MES_PURCHASE_ERROR_PURCHASE_CANCEL"); }}
	public static string POPUP_MES_PURCHASE_ERROR_INVENTORY_FAILED { get { return Localization.Get("POPUP_MES_PURCHASE_ERROR_INVENTORY_FAILED"); }}
	public static string POPUP_MES_PURCHASE_ERROR_CONSUME_FAILED { get { return Localization.Get("POPUP_MES_PURCHASE_ERROR_CONSUME_FAILED"); } }
	public static string POPUP_MES_PURCHASE_ERROR_CHARA_MAX_TITLE { get { return Localization.Get("POPUP_MES_PURCHASE_ERROR_CHARA_MAX_TITLE"); } }
	public static string POPUP_MES_PURCHASE_ERROR_CHARA_MAX_DETAIL { get { return Localization.Get("POPUP_MES_PURCHASE_ERROR_CHARA_MAX_DETAIL"); } }
	/// <summary>
	/// These keys use the prefix POPUP_MESS_ with a double S. The strings must match the
	/// localization keys exactly, so the spelling here matters.
	/// </summary>
	public static string POPUP_MESS_RETIRE_CHECK_TITLE { get { return Localization.Get("POPUP_MESS_RETIRE_CHECK_TITLE"); } }
	public static string POPUP_MESS_RETIRE_CHECK_DETAIL { get { return Localization.Get("POPUP_MESS_RETIRE_CHECK_DETAIL"); } }
	public static string POPUP_MESS_CONTINUE_CHECK_TITLE { get { return Localization.Get("POPUP_MESS_CONTINUE_CHECK_TITLE"); } }
	public static string POPUP_MESS_CONTINUE_CHECK_DETAIL { get { return Localization.Get("POPUP_MESS_CONTINUE_CHECK_DETAIL"); } }

	/// <summary>
	/// Timeout texts; REQUEST_STATUS_TIMEOUT above is the status string "TIMEOUT".
	/// </summary>
	public static string POPUP_MESS_REQUEST_TIME_OUT_TITLE { get { return Localization.Get("POPUP_MESS_REQUEST_TIME_OUT_TITLE"); } }
	public static string POPUP_MESS_REQUEST_TIME_OUT_DETAIL { get { return Localization.Get("POPUP_MESS_REQUEST_TIME_OUT_DETAIL"); } }
	public static string POPUP_MESS_REQUEST_TIME_OUT_RETRY { get { return Localization.Get("POPUP_MESS_REQUEST_TIME_OUT_RETRY"); } }
	public static string POPUP_MESS_REQUEST_NO_RETRY_DETAIL { get { return Localization.Get("POPUP_MESS_REQUEST_NO_RETRY_DETAIL"); } }

	public static string POPUP_MESS_GO_TO_TITLE { get { return Localization.Get("POPUP_MESS_GO_TO_TITLE"); } }

	public static string POPUP_MES_MAKE_PASS_FINISH { get { return Localization.Get("POPUP_MES_MAKE_PASS_FINISH"); } }

	/// <summary>
	/// Texts for the takeover check and finish.
	/// </summary>
	public static string POPUP_MES_TAKEOVER_CHECK_DETAIL { get { return Localization.Get("POPUP_MES_TAKEOVER_CHECK_DETAIL"); } }
	public static string POPUP_MES_TAKEOVER_FINISH { get { return Localization.Get("POPUP_MES_TAKEOVER_FINISH"); } }
	
	public static string POPUP_MESS_NO_USER_DATA { get { return Localization.Get("POPUP_MESS_NO_USER_DATA"); } }
	
	public static string POPUP_MES_ALREADY_SIGNIN { get { return Localization.Get("POPUP_MES_ALREADY_SIGNIN"); } }
	
	/// <summary>
	/// STR_TREASURE_USE_AP is a text key; STAGE_KIND_TRESURE above is 4.
	/// </summary>
	public static string STR_TREASURE_USE_AP { get { return Localization.Get("STR_TREASURE_USE_AP"); } }

	public static string STR_QUEST_AREA_NAME { get { return Localization.Get("STR_QUEST_AREA_NAME"); } }

	/// <summary>
	/// Length 17 yields the keys "COMIC_POPUPLIST_0" to "COMIC_POPUPLIST_16", one more than
	/// PREFS_KEY_COMIC_MAX (16).
	/// </summary>
	public static Define.LocalizeStrArray COMIC_POPUPLIST_TEXTS = new Define.LocalizeStrArray( "COMIC_POPUPLIST_", 17 );
	
	/// <summary>
	/// Sort labels. The number at the end of each name is an index: chara labels run 0 to 4, pet
	/// and accessory labels run 0 to 2.
	/// </summary>
	public static string SORT_CHARA_MESS_0 { get { return Localization.Get("SORT_CHARA_MESS_0"); } }
	public static string SORT_CHARA_MESS_1 { get { return Localization.Get("SORT_CHARA_MESS_1"); } }
	public static string SORT_CHARA_MESS_2 { get { return Localization.Get("SORT_CHARA_MESS_2"); } }
	public static string SORT_CHARA_MESS_3 { get { return "レア度が高い順"; } }
	public static string SORT_CHARA_MESS_4 { get { return "レア度が低い順"; } }
	public static string SORT_PET_MESS_0 { get { return Localization.Get("SORT_PET_MESS_0"); } }
	public static string SORT_PET_MESS_1 { get { return Localization.Get("SORT_PET_MESS_1"); } }
	public static string SORT_PET_MESS_2 { get { return Localization.Get("SORT_PET_MESS_2"); } }
	public static string SORT_ACCESSORY_MESS_0 { get { return Localization.Get("SORT_ACCESSORY_MESS_0"); } }
	public static string SORT_ACCESSORY_MESS_1 { get { return Localization.Get("SORT_ACCESSORY_MESS_1"); } }
	public static string SORT_ACCESSORY_MESS_2 { get { return Localization.Get("SORT_ACCESSORY_MESS_2"); } }
	
	/// <summary>
	/// Reward names and texts, each read on every get.
	/// </summary>
	public static string REWARD_NAME { get { return Localization.Get("REWARD_NAME"); } }
	public static string REWARD_NAME_DIA { get { return Localization.Get("REWARD_NAME_DIA"); } }
	public static string REWARD_NAME_MONEY { get { return Localization.Get("REWARD_NAME_MONEY"); } }
	public static string REWARD_MESS_ONLINE { get { return Localization.Get("REWARD_MESS_ONLINE"); } }
	public static string REWARD_TYPE_ONLINE { get { return Localization.Get("REWARD_TYPE_ONLINE"); } }
	public static string REWARD_MESS_LESS_NORMA { get { return Localization.Get("REWARD_MESS_LESS_NORMA"); } }

	/// <summary>
	/// Texts for the online reward top area.
	/// </summary>
	public static string REWARD_ONLINE_TOP_LEFT { get { return Localization.Get("REWARD_ONLINE_TOP_LEFT"); } }
	public static string REWARD_ONLINE_TOP_LEFT_NAME { get { return Localization.Get("REWARD_ONLINE_TOP_LEFT_NAME"); } }
	public static string REWARD_ONLINE_TOP_RIGHT { get { return Localization.Get("REWARD_ONLINE_TOP_RIGHT"); } }

	/// <summary>
	/// The six names follow LOGINREWARD_KIND 1 to 6 by name (CHARA, PET, DIA, ITEM, ACCE, MONEY);
	/// LOGINREWARD_NAME_DIA_NUM has no kind of its own.
	/// </summary>
	public static string LOGINREWARD_NAME_CHARA { get { return Localization.Get("LOGINREWARD_NAME_CHARA"); } }
	public static string LOGINREWARD_NAME_PET { get { return Localization.Get("LOGINREWARD_NAME_PET"); } }
	public static string LOGINREWARD_NAME_DIA { get { return Localization.Get("LOGINREWARD_NAME_DIA"); } }
	public static string LOGINREWARD_NAME_ITEM { get { return Localization.Get("LOGINREWARD_NAME_ITEM"); } }
	public static string LOGINREWARD_NAME_ACCE { get { return Localization.Get("LOGINREWARD_NAME_ACCE"); } }
	public static string LOGINREWARD_NAME_MONEY { get { return Localization.Get("LOGINREWARD_NAME_MONEY"); } }
	public static string LOGINREWARD_NAME_DIA_NUM { get { return Localization.Get("LOGINREWARD_NAME_DIA_NUM"); } }

	public static string RARECOIN_NAME { get { return Localization.Get("RARECOIN_NAME"); } }
	
	/// <summary>
	/// Localized text; not computed from ONLINE_DIA_REWARD_STEP or ONLINE_DIA_REWARD_MAX.
	/// </summary>
	public static string ONLINE_DIA_REWARD_NUM { get { return Localization.Get("ONLINE_DIA_REWARD_NUM"); } }
	public static string DIALOG_ERROR_TITLE { get { return Localization.Get("DIALOG_ERROR_TITLE"); } }
	public static string DIALOG_ERROR_MESSAGE { get { return Localization.Get("DIALOG_ERROR_MESSAGE"); } }

	// NGワードで使用するエラーメッセージ 1001：NGワードに登録されている
	public static string DIALOG_ERR_01001_NG_WORD_NAME { get { return Localization.Get("DIALOG_ERR_01001_NG_WORD_NAME"); } }
	// 1002：名前の長さエラー
	public static string DIALOG_ERR_01002_OVER_NAME_LEN { get { return Localization.Get("DIALOG_ERR_01002_OVER_NAME_LEN"); } }
	// 1003：名前無いエラー
	public static string DIALOG_ERR_01003_NO_NAME { get { return Localization.Get("DIALOG_ERR_01003_NO_NAME"); } }
	// 1004：入力不正文字列エラー
	public static string DIALOG_ERR_01004_INVALID_DATA { get { return Localization.Get("DIALOG_ERR_01004_INVALID_DATA"); } }
	// 1005：バイト数オーバーエラー
	public static string DIALOG_ERR_01005_INVALID_DATA_LEN { get { return Localization.Get("DIALOG_ERR_01005_INVALID_DATA_LEN"); } }
	// 1006：チェックワードが存在していないエラー
	public static string DIALOG_ERR_01006_NO_DATA { get { return Localization.Get("DIALOG_ERR_01006_NO_DATA"); } }

	// キャラクターで使用するエラーメッセージ
	public static string DIALOG_ERR_10001_NO_CHARA_DATA { get { return Localization.Get("DIALOG_ERR_10001_NO_CHARA_DATA"); } }
	// 10002：装備要請可能武器でないエラー
	public static string DIALOG_ERR_10002_NO_ACCESSORIES { get { return Localization.Get("DIALOG_ERR_10002_NO_ACCESSORIES"); } }
	// 10003：装備アクセサリが存在しない
	public static string DIALOG_ERR_10003_NG_ACCESSORIES_EQUIP { get { return Localization.Get("DIALOG_ERR_10003_NG_ACCESSORIES_EQUIP"); } }
	// 10004：既にレベル100エラー
	public static string DIALOG_ERR_10004_CHARA_LEVEL_MAX { get { return Localization.Get("DIALOG_ERR_10004_CHARA_LEVEL_MAX"); } }
	// 10005：所持金足らないエラー
	public static string DIALOG_ERR_10005_JENNY_INSUFFICIENCY { get { return Localization.Get("DIALOG_ERR_10005_JENNY_INSUFFICIENCY"); } }
	// 10006：当該キャラクター強化素材指定されているエラー
	public static string DIALOG_ERR_10006_CHARA_LEVEL_DOWN { get { return Localization.Get("DIALOG_ERR_10006_CHARA_LEVEL_DOWN"); } }
	// 10007：進化指定したデータなしエラー
	public static string DIALOG_ERR_10007_NO_CHARA_DATA { get { return Localization.Get("DIALOG_ERR_10007_NO_CHARA_DATA"); } }
	// 10008：進化データなし
	public static string DIALOG_ERR_10008_NO_EVOL_CHARA { get { return Localization.Get("DIALOG_ERR_10008_NO_EVOL_CHARA"); } }
	// 10009：進化素材データ足らない
	public static string DIALOG_ERR_10009_NO_MATERIAL { get { return Localization.Get("DIALOG_ERR_10009_NO_MATERIAL"); } }
	// 10010：売却指定したデータなしエラー
	public static string DIALOG_ERR_10010_NO_CHARA_DATA { get { return Localization.Get("DIALOG_ERR_10010_NO_CHARA_DATA"); } }
	// 10011：売却不要なユーザー所持に該当なしエラー
	public static string DIALOG_ERR_10011_NO_CHARA_DATA { get { return Localization.Get("DIALOG_ERR_10011_NO_CHARA_DATA"); } }
	// 10012：パーディ登録指定したデータ無しエラー
	public static string DIALOG_ERR_10012_NO_SELECT_CHARA { get { return Localization.Get("DIALOG_ERR_10012_NO_SELECT_CHARA"); } }
	// 10013：パーディ指定キャラ編成重複エラー
	public static string DIALOG_ERR_10013_NG_USE_PARTY { get { return Localization.Get("DIALOG_ERR_10013_NG_USE_PARTY"); } }
	// 10014：該当キャラクターはリーダーエラー
	public static string DIALOG_ERR_10014_NG_USE_LEADER { get { return Localization.Get("DIALOG_ERR_10014_NG_USE_LEADER"); } }
	// 10016：デッキの種類エラー
	public static string DIALOG_ERR_10016_NG_DECK_NO { get { return Localization.Get("DIALOG_ERR_10016_NG_DECK_NO"); } }
	// 10017：該当キャラクター指定されていないエラー
	public static string DIALOG_ERR_10017_NO_CHARA_ID { get { return Localization.Get("DIALOG_ERR_10017_NO_CHARA_ID"); } }
	// 10018：該当キャラクターは存在していないエラー
	public static string DIALOG_ERR_10018_NO_CHARA_DATA { get { return Localization.Get("DIALOG_ERR_10018_NO_CHARA_DATA"); } }
	// 10019：該当キャラクターを指定してペットは装備できないエラー
	public static string DIALOG_ERR_10019_NG_CHARA_DUPLICATE { get { return Localization.Get("DIALOG_ERR_10019_NG_CHARA_DUPLICATE"); } }

	// ペットで使用するエラーメッセージ
	// 10022：ペットID指定されていないエラー
	public static string DIALOG_ERR_10022_NO_PET_ID { get { return Localization.Get("DIALOG_ERR_10022_NO_PET_ID"); } }
	// 10023：ペットデータが存在していないエラー
	public static string DIALOG_ERR_10023_NO_PET_DATA { get { return Localization.Get("DIALOG_ERR_10023_NO_PET_DATA"); } }
	// 10024：キャラクターデータが存在していないエラー
	public static string DIALOG_ERR_10024_NO_CHARA_DATA { get { return Localization.Get("DIALOG_ERR_10024_NO_CHARA_DATA"); } }
	// 10025：キャラクター指定がしていないエラー
	public static string DIALOG_ERR_10025_NO_CHARA_ID { get { return Localization.Get("DIALOG_ERR_10025_NO_CHARA_ID"); } }
	/// <summary>
	/// 10026 pairs with API_ERROR_DETAIL_110026 and POPUP_MES_CHARA_EVOL_ERROR_110026; the
	/// DIALOG_ERR_ numbers are the server codes without their leading 1, as 10026 against 110026.
	/// </summary>
	public static string DIALOG_ERR_10026_SHORT_EVOL_LV { get { return Localization.Get("DIALOG_ERR_10026_SHORT_EVOL_LV"); } }
	
	// ショップで使用するエラーメッセージ
	// 13002：商品データ無しエラー
	public static string DIALOG_ERR_13002_NO_PRODUCT_DATA { get { return Localization.Get("DIALOG_ERR_13002_NO_PRODUCT_DATA"); } }
	// 13011：ダイヤ上限エラー
	public static string DIALOG_ERR_13011_DIA_MAX { get { return Localization.Get("DIALOG_ERR_13011_DIA_MAX"); } }
	// 13003：レシートが存在しない
	public static string DIALOG_ERR_13003_NO_RECEIPT_DATA { get { return Localization.Get("DIALOG_ERR_13003_NO_RECEIPT_DATA"); } }
	// 13004：該当する課金商品が存在しない
	public static string DIALOG_ERR_13004_PAY_COMPLETE { get { return Localization.Get("DIALOG_ERR_13004_PAY_COMPLETE"); } }

	/// <summary>
	/// Four added-name texts numbered 1 to 4; there is no _0.
	/// </summary>
	public static string CHARA_ADD_NAME_1 { get { return Localization.Get("CHARA_ADD_NAME_1"); } }
	public static string CHARA_ADD_NAME_2 { get { return Localization.Get("CHARA_ADD_NAME_2"); } }
	public static string CHARA_ADD_NAME_3 { get { return Localization.Get("CHARA_ADD_NAME_3"); } }
	public static string CHARA_ADD_NAME_4 { get { return Localization.Get("CHARA_ADD_NAME_4"); } }

	/// <summary>
	/// Names for minute, second, diamond and money.
	/// </summary>
	public static string STR_NAME_MINUTE { get { return Localization.Get("STR_NAME_MINUTE"); } }
	public static string STR_NAME_SECOND { get { return Localization.Get("STR_NAME_SECOND"); } }
	public static string STR_NAME_DIA { get { return Localization.Get("STR_NAME_DIA"); } }
	public static string STR_NAME_MONEY { get { return Localization.Get("STR_NAME_MONEY"); } }
	
	/// <summary>
	/// Unit texts for coin, item, diamond and money.
	/// </summary>
	public static string STR_UNIT_COIN { get { return Localization.Get("STR_UNIT_COIN"); } }
	public static string STR_UNIT_ITEM { get { return Localization.Get("STR_UNIT_ITEM"); } }
	public static string STR_UNIT_DIA { get { return Localization.Get("STR_UNIT_DIA"); } }
	public static string STR_UNIT_MONEY { get { return Localization.Get("STR_UNIT_MONEY"); } }

	/// <summary>
	/// Status labels for level, attack, life and skill.
	/// </summary>
	public static string STR_STATUS_LV { get { return Localization.Get("STR_STATUS_LV"); } }
	public static string STR_STATUS_ATK { get { return Localization.Get("STR_STATUS_ATK"); } }
	public static string STR_STATUS_LIFE { get { return Localization.Get("STR_STATUS_LIFE"); } }
	public static string STR_STATUS_SKILL { get { return Localization.Get("STR_STATUS_SKILL"); } }

	public static string STR_REWARD_MONEY_BONUS { get { return Localization.Get("STR_REWARD_MONEY_BONUS"); } }
	public static string STR_DEFAULT_INFO { get { return Localization.Get("STR_DEFAULT_INFO"); } }

	/// <summary>
	/// Title text for API errors; the detail texts follow.
	/// </summary>
	public static string API_ERROR_TITLE { get { return Localization.Get("API_ERROR_TITLE"); } }

	/// <summary>
	/// One property per server code; the key number equals the code, so the text for code n is
	/// under "API_ERROR_DETAIL_" + n. ERR_900003_APP_VER_UPDATE, ERR_900005_DATE_CHANGE and
	/// ERR_900006_CONTENTS_UPDATE pair with _900003, _900005 and _900006.
	/// </summary>
	public static string API_ERROR_DETAIL_900000 { get { return Localization.Get("API_ERROR_DETAIL_900000"); } }
	public static string API_ERROR_DETAIL_900001 { get { return Localization.Get("API_ERROR_DETAIL_900001"); } }
	public static string API_ERROR_DETAIL_900002 { get { return Localization.Get("API_ERROR_DETAIL_900002"); } }
	public static string API_ERROR_DETAIL_900003 { get { return Localization.Get("API_ERROR_DETAIL_900003"); } }
	public static string API_ERROR_DETAIL_900004 { get { return Localization.Get("API_ERROR_DETAIL_900004"); } }
	public static string API_ERROR_DETAIL_900005 { get { return Localization.Get("API_ERROR_DETAIL_900005"); } }
	public static string API_ERROR_DETAIL_900006 { get { return Localization.Get("API_ERROR_DETAIL_900006"); } }
	public static string API_ERROR_DETAIL_900007 { get { return Localization.Get("API_ERROR_DETAIL_900007"); } }
	public static string API_ERROR_DETAIL_900008 { get { return Localization.Get("API_ERROR_DETAIL_900008"); } }

	/// <summary>
	/// The 101 block, codes 101001 to 101006.
	/// </summary>
	public static string API_ERROR_DETAIL_101001 { get { return Localization.Get("API_ERROR_DETAIL_101001"); } }
	public static string API_ERROR_DETAIL_101002 { get { return Localization.Get("API_ERROR_DETAIL_101002"); } }
	public static string API_ERROR_DETAIL_101003 { get { return Localization.Get("API_ERROR_DETAIL_101003"); } }
	public static string API_ERROR_DETAIL_101004 { get { return Localization.Get("API_ERROR_DETAIL_101004"); } }
	public static string API_ERROR_DETAIL_101005 { get { return Localization.Get("API_ERROR_DETAIL_101005"); } }
	public static string API_ERROR_DETAIL_101006 { get { return Localization.Get("API_ERROR_DETAIL_101006"); } }

	/// <summary>
	/// The 110 block. The same codes appear without the leading 1 in the DIALOG_ERR_10xxx names
	/// above.
	/// </summary>
	public static string API_ERROR_DETAIL_110001 { get { return Localization.Get("API_ERROR_DETAIL_110001"); } }
	public static string API_ERROR_DETAIL_110002 { get { return Localization.Get("API_ERROR_DETAIL_110002"); } }
	public static string API_ERROR_DETAIL_110003 { get { return Localization.Get("API_ERROR_DETAIL_110003"); } }
	public static string API_ERROR_DETAIL_110004 { get { return Localization.Get("API_ERROR_DETAIL_110004"); } }
	public static string API_ERROR_DETAIL_110005 { get { return Localization.Get("API_ERROR_DETAIL_110005"); } }
	public static string API_ERROR_DETAIL_110006 { get { return Localization.Get("API_ERROR_DETAIL_110006"); } }
	public static string API_ERROR_DETAIL_110007 { get { return Localization.Get("API_ERROR_DETAIL_110007"); } }
	public static string API_ERROR_DETAIL_110008 { get { return Localization.Get("API_ERROR_DETAIL_110008"); } }
	public static string API_ERROR_DETAIL_110009 { get { return Localization.Get("API_ERROR_DETAIL_110009"); } }
	public static string API_ERROR_DETAIL_110010 { get { return Localization.Get("API_ERROR_DETAIL_110010"); } }
	public static string API_ERROR_DETAIL_110011 { get { return Localization.Get("API_ERROR_DETAIL_110011"); } }
	public static string API_ERROR_DETAIL_110012 { get { return Localization.Get("API_ERROR_DETAIL_110012"); } }
	public static string API_ERROR_DETAIL_110013 { get { return Localization.Get("API_ERROR_DETAIL_110013"); } }
	public static string API_ERROR_DETAIL_110014 { get { return Localization.Get("API_ERROR_DETAIL_110014"); } }
	public static string API_ERROR_DETAIL_110016 { get { return Localization.Get("API_ERROR_DETAIL_110016"); } }
	public static string API_ERROR_DETAIL_110017 { get { return Localization.Get("API_ERROR_DETAIL_110017"); } }
	public static string API_ERROR_DETAIL_110018 { get { return Localization.Get("API_ERROR_DETAIL_110018"); } }
	public static string API_ERROR_DETAIL_110019 { get { return Localization.Get("API_ERROR_DETAIL_110019"); } }
	public static string API_ERROR_DETAIL_110022 { get { return Localization.Get("API_ERROR_DETAIL_110022"); } }
	public static string API_ERROR_DETAIL_110023 { get { return Localization.Get("API_ERROR_DETAIL_110023"); } }
	public static string API_ERROR_DETAIL_110024 { get { return Localization.Get("API_ERROR_DETAIL_110024"); } }
	public static string API_ERROR_DETAIL_110025 { get { return Localization.Get("API_ERROR_DETAIL_110025"); } }
	public static string API_ERROR_DETAIL_110026 { get { return Localization.Get("API_ERROR_DETAIL_110026"); } }

	/// <summary>
	/// The 102 block, used by the present error popups.
	/// </summary>
	public static string API_ERROR_DETAIL_102001 { get { return Localization.Get("API_ERROR_DETAIL_102001"); } }
	public static string API_ERROR_DETAIL_102002 { get { return Localization.Get("API_ERROR_DETAIL_102002"); } }

	/// <summary>
	/// The 107 block, used by the profile error popups.
	/// </summary>
	public static string API_ERROR_DETAIL_107001 { get { return Localization.Get("API_ERROR_DETAIL_107001"); } }
	public static string API_ERROR_DETAIL_107002 { get { return Localization.Get("API_ERROR_DETAIL_107002"); } }
	public static string API_ERROR_DETAIL_107003 { get { return Localization.Get("API_ERROR_DETAIL_107003"); } }
	public static string API_ERROR_DETAIL_107004 { get { return Localization.Get("API_ERROR_DETAIL_107004"); } }
	public static string API_ERROR_DETAIL_107005 { get { return Localization.Get("API_ERROR_DETAIL_107005"); } }
	public static string API_ERROR_DETAIL_107006 { get { return Localization.Get("API_ERROR_DETAIL_107006"); } }
	public static string API_ERROR_DETAIL_107007 { get { return Localization.Get("API_ERROR_DETAIL_107007"); } }
	public static string API_ERROR_DETAIL_107008 { get { return Localization.Get("API_ERROR_DETAIL_107008"); } }

	/// <summary>
	/// The 114 block, codes 114001 to 114007.
	/// </summary>
	public static string API_ERROR_DETAIL_114001 { get { return Localization.Get("API_ERROR_DETAIL_114001"); } }
	public static string API_ERROR_DETAIL_114002 { get { return Localization.Get("API_ERROR_DETAIL_114002"); } }
	public static string API_ERROR_DETAIL_114003 { get { return Localization.Get("API_ERROR_DETAIL_114003"); } }
	public static string API_ERROR_DETAIL_114004 { get { return Localization.Get("API_ERROR_DETAIL_114004"); } }
	public static string API_ERROR_DETAIL_114005 { get { return Localization.Get("API_ERROR_DETAIL_114005"); } }
	public static string API_ERROR_DETAIL_114006 { get { return Localization.Get("API_ERROR_DETAIL_114006"); } }
	public static string API_ERROR_DETAIL_114007 { get { return Localization.Get("API_ERROR_DETAIL_114007"); } }

	/// <summary>
	/// The 109 block: ERROR_CODE_NO_AP, NO_BP, NO_QUEST, NO_QUEST_REVIVAL and NO_DIA_REVIVAL hold
	/// 109001, 109002, 109003, 109008 and 109009.
	/// </summary>
	public static string API_ERROR_DETAIL_109001 { get { return Localization.Get("API_ERROR_DETAIL_109001"); } }
	public static string API_ERROR_DETAIL_109002 { get { return Localization.Get("API_ERROR_DETAIL_109002"); } }
	public static string API_ERROR_DETAIL_109003 { get { return Localization.Get("API_ERROR_DETAIL_109003"); } }
	public static string API_ERROR_DETAIL_109004 { get { return Localization.Get("API_ERROR_DETAIL_109004"); } }
	public static string API_ERROR_DETAIL_109005 { get { return Localization.Get("API_ERROR_DETAIL_109005"); } }
	public static string API_ERROR_DETAIL_109006 { get { return Localization.Get("API_ERROR_DETAIL_109006"); } }
	public static string API_ERROR_DETAIL_109007 { get { return Localization.Get("API_ERROR_DETAIL_109007"); } }
	public static string API_ERROR_DETAIL_109008 { get { return Localization.Get("API_ERROR_DETAIL_109008"); } }
	public static string API_ERROR_DETAIL_109009 { get { return Localization.Get("API_ERROR_DETAIL_109009"); } }
	public static string API_ERROR_DETAIL_109010 { get { return Localization.Get("API_ERROR_DETAIL_109010"); } }
	public static string API_ERROR_DETAIL_109011 { get { return Localization.Get("API_ERROR_DETAIL_109011"); } }
	public static string API_ERROR_DETAIL_109012 { get { return Localization.Get("API_ERROR_DETAIL_109012"); } }

	/// <summary>
	/// The 111 block, codes 111001 to 111005.
	/// </summary>
	public static string API_ERROR_DETAIL_111001 { get { return Localization.Get("API_ERROR_DETAIL_111001"); } }
	public static string API_ERROR_DETAIL_111002 { get { return Localization.Get("API_ERROR_DETAIL_111002"); } }
	public static string API_ERROR_DETAIL_111003 { get { return Localization.Get("API_ERROR_DETAIL_111003"); } }
	public static string API_ERROR_DETAIL_111004 { get { return Localization.Get("API_ERROR_DETAIL_111004"); } }
	public static string API_ERROR_DETAIL_111005 { get { return Localization.Get("API_ERROR_DETAIL_111005"); } }

	/// <summary>
	/// The 113 block lines up with ERR_13001 to ERR_13011: ERR_13011_DIA_MAX (113011) finds its
	/// text under API_ERROR_DETAIL_113011.
	/// </summary>
	public static string API_ERROR_DETAIL_113001 { get { return Localization.Get("API_ERROR_DETAIL_113001"); } }
	public static string API_ERROR_DETAIL_113002 { get { return Localization.Get("API_ERROR_DETAIL_113002"); } }
	public static string API_ERROR_DETAIL_113003 { get { return Localization.Get("API_ERROR_DETAIL_113003"); } }
	public static string API_ERROR_DETAIL_113004 { get { return Localization.Get("API_ERROR_DETAIL_113004"); } }
	public static string API_ERROR_DETAIL_113005 { get { return Localization.Get("API_ERROR_DETAIL_113005"); } }
	public static string API_ERROR_DETAIL_113006 { get { return Localization.Get("API_ERROR_DETAIL_113006"); } }
	public static string API_ERROR_DETAIL_113007 { get { return Localization.Get("API_ERROR_DETAIL_113007"); } }
	public static string API_ERROR_DETAIL_113008 { get { return Localization.Get("API_ERROR_DETAIL_113008"); } }
	public static string API_ERROR_DETAIL_113009 { get { return Localization.Get("API_ERROR_DETAIL_113009"); } }
	public static string API_ERROR_DETAIL_113010 { get { return Localization.Get("API_ERROR_DETAIL_113010"); } }
	public static string API_ERROR_DETAIL_113011 { get { return Localization.Get("API_ERROR_DETAIL_113011"); } }

	/// <summary>
	/// A single code in the 116 block.
	/// </summary>
	public static string API_ERROR_DETAIL_116001 { get { return Localization.Get("API_ERROR_DETAIL_116001"); } }

	/// <summary>
	/// Nineteen tutorial texts, 0 to 18. TUTORIAL_LILY_MESS_ARRAY[5] asks for the key
	/// "TUTORIAL_LILY_MESS_5", the same key this group's _5 property uses, so both return the same
	/// text.
	/// </summary>
	public static string TUTORIAL_LILY_MESS_0 { get { return Localization.Get("TUTORIAL_LILY_MESS_0"); } }
	public static string TUTORIAL_LILY_MESS_1 { get { return Localization.Get("TUTORIAL_LILY_MESS_1"); } }
	public static string TUTORIAL_LILY_MESS_2 { get { return Localization.Get("TUTORIAL_LILY_MESS_2"); } }
	public static string TUTORIAL_LILY_MESS_3 { get { return Localization.Get("TUTORIAL_LILY_MESS_3"); } }
	public static string TUTORIAL_LILY_MESS_4 { get { return Localization.Get("TUTORIAL_LILY_MESS_4"); } }
	public static string TUTORIAL_LILY_MESS_5 { get { return Localization.Get("TUTORIAL_LILY_MESS_5"); } }
	public static string TUTORIAL_LILY_MESS_6 { get { return Localization.Get("TUTORIAL_LILY_MESS_6"); } }
	public static string TUTORIAL_LILY_MESS_7 { get { return Localization.Get("TUTORIAL_LILY_MESS_7"); } }
	public static string TUTORIAL_LILY_MESS_8 { get { return Localization.Get("TUTORIAL_LILY_MESS_8"); } }
	public static string TUTORIAL_LILY_MESS_9 { get { return Localization.Get("TUTORIAL_LILY_MESS_9"); } }
	public static string TUTORIAL_LILY_MESS_10 { get { return Localization.Get("TUTORIAL_LILY_MESS_10"); } }
	public static string TUTORIAL_LILY_MESS_11 { get { return Localization.Get("TUTORIAL_LILY_MESS_11"); } }
	public static string TUTORIAL_LILY_MESS_12 { get { return Localization.Get("TUTORIAL_LILY_MESS_12"); } }
	public static string TUTORIAL_LILY_MESS_13 { get { return Localization.Get("TUTORIAL_LILY_MESS_13"); } }
	public static string TUTORIAL_LILY_MESS_14 { get { return Localization.Get("TUTORIAL_LILY_MESS_14"); } }
	public static string TUTORIAL_LILY_MESS_15 { get { return Localization.Get("TUTORIAL_LILY_MESS_15"); } }
	public static string TUTORIAL_LILY_MESS_16 { get { return Localization.Get("TUTORIAL_LILY_MESS_16"); } }
	public static string TUTORIAL_LILY_MESS_17 { get { return Localization.Get("TUTORIAL_LILY_MESS_17"); } }
	public static string TUTORIAL_LILY_MESS_18 { get { return Localization.Get("TUTORIAL_LILY_MESS_18"); } }
	/// <summary>
	/// Length 19 matches the nineteen properties above, indexes 0 to 18.
	/// </summary>
	public static Define.LocalizeStrArray TUTORIAL_LILY_MESS_ARRAY = new Define.LocalizeStrArray( "TUTORIAL_LILY_MESS_", 19 );

	/// <summary>
	/// Reward popup texts for max, get, open and awake cases; GET_REWARD_STATUS_* above holds
	/// status numbers, not these texts.
	/// </summary>
	public static string REWARD_POPUP_ITEM_MAX { get { return Localization.Get("REWARD_POPUP_ITEM_MAX"); } }
	public static string REWARD_POPUP_MONEY_MAX { get { return Localization.Get("REWARD_POPUP_MONEY_MAX"); } }
	public static string REWARD_POPUP_RARECOIN_MAX { get { return Localization.Get("REWARD_POPUP_RARECOIN_MAX"); } }
	public static string REWARD_POPUP_AWAKE_MAX { get { return Localization.Get("REWARD_POPUP_AWAKE_MAX"); } }
	public static string REWARD_POPUP_PRESENT_GET { get { return Localization.Get("REWARD_POPUP_PRESENT_GET"); } }
	public static string REWARD_POPUP_MONEY_GET { get { return Localization.Get("REWARD_POPUP_MONEY_GET"); } }
	public static string REWARD_POPUP_ITEM_GET { get { return Localization.Get("REWARD_POPUP_ITEM_GET"); } }
	public static string REWARD_POPUP_AREA_OPEN { get { return Localization.Get("REWARD_POPUP_AREA_OPEN"); } }
	public static string REWARD_POPUP_COMIC_OPEN { get { return Localization.Get("REWARD_POPUP_COMIC_OPEN"); } }
	public static string REWARD_POPUP_AWAKE_UP { get { return Localization.Get("REWARD_POPUP_AWAKE_UP"); } }
	public static string REWARD_POPUP_AWAKE_MAX_UP { get { return Localization.Get("REWARD_POPUP_AWAKE_MAX_UP"); } }

	/// <summary>
	/// Texts for AP and BP recovery, the next level and the AP recovery time.
	/// </summary>
	public static string STR_MYPAGE_HEAL_AP { get { return Localization.Get("STR_MYPAGE_HEAL_AP"); } }
	public static string STR_MYPAGE_HEAL_BP { get { return Localization.Get("STR_MYPAGE_HEAL_BP"); } }
	public static string STR_MYPAGE_NEXT_LV { get { return Localization.Get("STR_MYPAGE_NEXT_LV"); } }
	public static string STR_AP_HEAL_TIME { get { return Localization.Get("STR_AP_HEAL_TIME"); } }

	/// <summary>
	/// Texts shown after evolution and level up.
	/// </summary>
	public static string STR_EVOL_FINISH { get { return Localization.Get("STR_EVOL_FINISH"); } }
	public static string STR_LVUP_FINISH1 { get { return Localization.Get("STR_LVUP_FINISH1"); } }
	public static string STR_LVUP_FINISH2 { get { return Localization.Get("STR_LVUP_FINISH2"); } }

	// フォントの色
	public static Color FONT_COLOR { get { return new Color( 109 / 255.0f, 66 / 255.0f, 0 / 255.0f ); } }
	
	/// <summary>
	/// At APP_FPS of 60, BGMFade's 30 frames last half a second and BGMFade_120 lasts 2 seconds.
	/// </summary>
	public static readonly float BGMFade = 30f;
	public static readonly float BGMFade_120 = 120f;			// クエスト終了時などは、フェードを120フレームにする
	
	/// <summary>
	/// Fade in is 0.3 and fade out 0.5, so the fade out is the longer one. Both are const, so their
	/// values are copied into callers when compiled.
	/// </summary>
	public const float SCREENFadeIn = 0.3f;			// 画面のフェードイン
	public const float SCREENFadeOut = 0.5f;			// 画面のフェードアウト
	
	/// <summary>
	/// A const float of 32, compared with APP_FPS of 60 above.
	/// </summary>
	public const float SHOW_LOADING = 32.0f;			// ローディング演出を出すfps

	/// <summary>
	/// Wraps a key prefix and a count. The indexer joins prefix and index into a key and calls
	/// Localization.Get on each read; nothing is cached, so the text follows Localization at the
	/// moment of access.
	/// </summary>
	public class LocalizeStrArray
	{
		/// <summary>
		/// Both fields are set once in the constructor; no other code in this class writes them.
		/// </summary>
		private string prefix;
		private int length;
		/// <summary>
		/// Stores both arguments as given, without checking them. A null prefix joined with an int
		/// gives just the digits, since null adds nothing to a string concatenation.
		/// </summary>
		public LocalizeStrArray( string prefix, int length )
		{
			this.prefix = prefix;
			this.length = length;
		}
		/// <summary>
		/// The index is not compared with length: any int forms a key, so -1 gives prefix + "-1".
		/// Loops should run from 0 to Length - 1.
		/// </summary>
		public string this[int i]
		{
			get
			{
				// prefix + i turns the int into text, so for prefix "ACCESSORIES_RARE_STR_" and i
				// 2 the key is "ACCESSORIES_RARE_STR_2".
				return Localization.Get( prefix+i );
			}
		}
		/// <summary>
		/// Returns the count given to the constructor; COMIC_POPUPLIST_TEXTS.Length is 17, for
		/// indexes 0 to 16.
		/// </summary>
		public int Length
		{
			get { return length; }
		}
	}
}
