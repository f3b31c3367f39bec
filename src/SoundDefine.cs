/// <summary>
/// Sound numbers. SE_* and the int BGM_* index SoundManager.SE and SoundManager.BGM, the clips the
/// scene assigns in this order; the string BGM_* are download contents that BGMUtil loads.
/// </summary>
public static class SoundDefine
{
	// BGM(SoundManager.BGM の番号)
	public const int BGM_TITLE = 0;
	/// <summary>
	/// The int BGM numbers run from 0 to 5 with no gaps, one for each clip in SoundManager.BGM, so
	/// a new clip needs the next number and a matching slot in that list.
	/// </summary>
	public const int BGM_DOWNLOAD = 1;
	public const int BGM_MYPAGE_LOOP = 2;
	public const int BGM_MAP = 3;
	public const int BGM_IN_BATTLE = 4;
	public const int BGM_LOSE = 5;

	// BGM(ダウンロードコンテンツ名。クエストの bgm_001〜 と重ならない番号)
	public const string BGM_TUTORIAL_INTRO = "bgm_101";
	/// <summary>
	/// Each name is the content key BGMUtil loads, so renaming one changes which download it asks
	/// for. The numbers continue one by one from bgm_101.
	/// </summary>
	public const string BGM_ONLINE_TOP = "bgm_102";
	public const string BGM_GACHA_DERECTION = "bgm_103";
	public const string BGM_BOSS_NORMAL = "bgm_104";
	public const string BGM_BOSS_TRESURE = "bgm_105";
	public const string BGM_BOSS_AREA = "bgm_106";
	public const string BGM_BOSS_LAST = "bgm_107";
	public const string BGM_LAST_SPAUT = "bgm_108";
	public const string BGM_PVP_BATTLE_1 = "bgm_109";
	public const string BGM_PVP_BATTLE_2 = "bgm_110";
	public const string BGM_RESULT_WIN = "bgm_111";
	public const string BGM_RESULT_LOSE = "bgm_112";

	// SE(SoundManager.SE の番号)
	// 画面
	public const int SE_ENTER = 0;
	/// <summary>
	/// SE numbers index SoundManager.SE directly and run from 0 to 42 in one unbroken sequence
	/// across the screen, gacha, battle and result groups, so inserting one shifts every later
	/// index.
	/// </summary>
	public const int SE_ENTER_2 = 1;
	public const int SE_CANCEL = 2;
	public const int SE_ALERT = 3;
	public const int SE_CHARA_SELECT = 4;
	public const int SE_UNIT_TAP = 5;
	public const int SE_WINDOW_OPEN = 6;
	public const int SE_SEND = 7;
	public const int SE_COMIC = 8;
	public const int SE_GAME_START = 9;
	public const int SE_LOGIN_STAMP = 10;
	public const int SE_UNIT_GET = 11;
	public const int SE_LV_UP = 12;
	public const int SE_LEVEL_GAGE = 13;
	// ガチャ
	public const int SE_GACHA_STEP = 14;
	/// <summary>
	/// The four result sounds are consecutive at 15 to 18, so one can be reached by adding an
	/// offset of 0 to 3 to SE_GACHA_RESULT1.
	/// </summary>
	public const int SE_GACHA_RESULT1 = 15;
	public const int SE_GACHA_RESULT2 = 16;
	public const int SE_GACHA_RESULT3 = 17;
	public const int SE_GACHA_RESULT4 = 18;
	// バトル
	public const int SE_AT_DAMAGE = 19;
	public const int SE_AT_KB = 20;
	public const int SE_KB = 21;
	public const int SE_KB_CHARA = 22;
	public const int SE_NO_LIFE = 23;
	public const int SE_DEATH_ZAKO = 24;
	public const int SE_DEATH_BOSS = 25;
	public const int SE_BOSS_APPEAR = 26;
	public const int SE_BOSS_ALERT = 27;
	public const int SE_SP_LVUP = 28;
	public const int SE_SUMMON_APPER = 29;
	public const int SE_SUMMON_DEAD = 30;
	public const int SE_MONEY_DROP = 31;
	public const int SE_RUSH_START = 32;
	public const int SE_RUSH_ENEMY_COUNT = 33;
	public const int SE_RUSH_CLEAR = 34;
	public const int SE_LILY_FLY = 35;
	public const int SE_MAP_MOVE = 36;
	// リザルト
	public const int SE_RANK_S = 37;
	/// <summary>
	/// The rank sounds run S, A, B, C at 37 to 40 in a row.
	/// </summary>
	public const int SE_RANK_A = 38;
	public const int SE_RANK_B = 39;
	public const int SE_RANK_C = 40;
	public const int SE_TRESURE_OPEN = 41;
	public const int SE_TRESURE_ITEM = 42;
}
