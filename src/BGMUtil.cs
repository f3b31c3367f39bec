/*
 * Plays background music for quest, boss, last-stage and player-versus-player scenes. Each method
 * picks a content name and passes it to PlayBGMForContent, which looks the name up as download
 * content, loads it as an intro and loop clip, and hands both to the sound manager's delayed
 * playback.
 */
using System.Collections.Generic;

public static class BGMUtil
{
	const int BOSS_B = 27;
	const int BOSS_F = 24;
	const int BOSS_S = 25;
	const int BOSS_C = 26;

	public static void PlayBGMForContent(string content)
	{
		MDownloadContents bgm = DataManager.Instance.GetMDownloadContents(content);
		SoundManager.BGMClip clip = SoundManager.Instance.LoadClip(bgm);
		SoundManager.Instance.PlayBGMClipDelay(clip.intro, clip.loop);
	}

	//クエストのBGMを再生。
	public static void PlayQuestBGM(int bgm_type)
	{
		// D3 zero-pads to three digits, so type 7 gives "bgm_007".
		string file_name = "bgm_" + bgm_type.ToString("D3");
		PlayBGMForContent(file_name);
	}

	//ボスBGMを再生。
	public static void PlayQuestBossBGM(int bgm_type, int boss_id)
	{
		// Type 4 only separates BOSS_B from other bosses; every other type checks the three
		// chest-boss IDs.
		if(bgm_type == 4)
		{
			if(boss_id == BOSS_B) //B01012 ボスのIDに合わせて。
			{
				PlayBGMForContent(SoundDefine.BGM_BOSS_LAST);
			}else
			{
				PlayBGMForContent(SoundDefine.BGM_BOSS_AREA);
			}
		}else
		{
			List<int> boss_ids = new List<int>(){BOSS_F, BOSS_S, BOSS_C}; //宝箱出現ボスのIDに合わせて。
			if(boss_ids.Contains(boss_id))
			{
				PlayBGMForContent(SoundDefine.BGM_BOSS_TRESURE);
			}else
			{
				PlayBGMForContent(SoundDefine.BGM_BOSS_NORMAL);
			}
		}
	}

	//クエストのBGMを再生。
	public static void PlayQuestSpuatBGM()
	{
		PlayBGMForContent(SoundDefine.BGM_LAST_SPAUT);
	}

	//対人戦のBGMを再生。
	public static void PlayPVPBGM(ulong t_online_id)
	{
		 // Even IDs play track 1 and odd IDs track 2, so ID 10 gives track 1.
		 if(t_online_id % 2 == 0)
		 {
			PlayBGMForContent(SoundDefine.BGM_PVP_BATTLE_1);
		 }else
		 {
			PlayBGMForContent(SoundDefine.BGM_PVP_BATTLE_2);
		 }
	}
		
}
