/*
 * Stores a status integer for each comic in player prefs, under a key made of a shared prefix plus
 * the comic number, and reads it back. Status 3 marks a comic for the popup list, and the unread
 * check also counts it. CheckGetReward moves comics 8, 9 and 14 from status 0 to 3 when a matching
 * reward arrives.
 */
using System.Collections.Generic;

public static class ComicUtil
{

	public static void SetComicStatus(int num, int status)
    {
        PlayerPrefsUtil.SaveInt(Define.PREFS_KEY_COMIC + num, status);
	}

	public static int GetComicStatus(int num)
	{
		return PlayerPrefsUtil.LoadInt(Define.PREFS_KEY_COMIC + num);
	}

	public static List<int> GetComicPopupNumList()
	{
		List<int> returnList = new List<int>();

		for(int i = 1; i <= Define.PREFS_KEY_COMIC_MAX; i ++)
		{
			if(PlayerPrefsUtil.LoadInt(Define.PREFS_KEY_COMIC + i) == 3)
			{
				returnList.Add(i);
			}
		}
		return returnList;
	}

	//未読の漫画があるかチェック
	public static bool isUnreadComic()
	{
		for(int i = 1; i <= Define.PREFS_KEY_COMIC_MAX; i ++)
		{
			// Status 1 or 3 counts as unread, and the loop returns at the first match.
			if(PlayerPrefsUtil.LoadInt(Define.PREFS_KEY_COMIC + i) == 1 || PlayerPrefsUtil.LoadInt(Define.PREFS_KEY_COMIC + i) == 3)
			{
				return true;
			}
		}
		return false;
	}


	public static void CheckGetReward(List<GetReward> getRewardList)
	{
		// Each comic is set only from status 0, and the break stops the search at the first
		// matching reward.
		if(ComicUtil.GetComicStatus(8) == 0)
        {
			for(int i = 0; i < getRewardList.Count; i++)
			{
				if(getRewardList[i].kind == Define.ITEM_KIND_CHARA && getRewardList[i].add_status == 2) //新規キャラGETかつ排出キャラの場合
				{
					ComicUtil.SetComicStatus(8, 3);
					break;
				}
			}
		}
		if(ComicUtil.GetComicStatus(9) == 0)
        {
			for(int i = 0; i < getRewardList.Count; i++)
			{
				if(getRewardList[i].kind == Define.ITEM_KIND_ITEM && getRewardList[i].item_id != 19) //アイテムGET
				{
					ComicUtil.SetComicStatus(9, 3);
					break;
				}
			}
		}
		if(ComicUtil.GetComicStatus(14) == 0)
		{
			for(int i = 0; i < getRewardList.Count; i++)
			{
				if(getRewardList[i].kind == Define.ITEM_KIND_ACCESSORY && getRewardList[i].add_status == 1) //新規アクセサリGET
				{
					ComicUtil.SetComicStatus(14, 3);
					break;
				}
			}
		}
	}

}
