/*
 * Maps a reward's kind and ID to the sprite and the display name shown for it. A sprite is a
 * directory plus a file name, loaded at a size chosen per kind, and most kinds have a
 * treasure-chest variant. Names come from master data lookups, or from a fixed label followed by
 * "×" and the amount.
 */
using UnityEngine;

//報酬アイテムに対しての機能を扱うユーティリティ
public static class ItemUtil 
{
	/// <summary>
	/// 報酬アイテムの画像取得
	/// </summary>
	/// <param name="kind">アイテムの種類</param>
	/// <param name="item_id">アイテムのID</param>
	/// <param name="isTresure">宝箱用の画像を使用するかどうか</param>
	/// <returns>報酬アイテムの画像</returns>
	public static Sprite GetRewardItemSprite( int kind, int item_id, bool isTresure=false)
	{
		// The 200 by 200 size applies to diamond, item, accessory, money and rare-coin kinds; only
		// characters and enemies override it.
		int spriteH = 200;
		int spriteV = 200;
		string directory = string.Empty;
		string fileName = string.Empty;
		Sprite itemSprite = null;

		// An unlisted kind leaves the directory and file name empty, and both are still passed to
		// the loader.
		switch( kind )
		{
		case Define.ITEM_KIND_CHARA:
			// Characters and enemies pad IDs to four digits, so character 5 gives "chara_0005";
			// items and accessories pad to three, so item 19 gives "item_019".
			directory = "chara_"+item_id.ToString("D4");
			fileName = "battle_icon";
			spriteH = 110;
			spriteV = 106;
			break;
		case Define.ITEM_KIND_ENEMY:
			directory = "enemy_"+item_id.ToString ("D4");
			if( isTresure )
				fileName = "tresure_icon";
			else
				fileName = "reward_icon";
			spriteH = 300;
			spriteV = 220;
			break;
		case Define.ITEM_KIND_DIAMOND:
			directory = "item";
			if( isTresure )
				fileName = "tresure_diamond";
			else
				fileName = "item_diamond";
			break;
		case Define.ITEM_KIND_ITEM:
			directory = "item_"+item_id.ToString("D3");
			if( isTresure )
				fileName = "tresure_icon";
			else
				fileName = "icon";
			break;
		case Define.ITEM_KIND_ACCESSORY:
			directory = "accessories_"+item_id.ToString("D3");
			if( isTresure )
				fileName = "tresure_icon";
			else
				fileName = "icon";
			break;
		// Money has one icon, so isTresure is ignored here.
		case Define.ITEM_KIND_MONEY:
			directory = "item";
			fileName = "item_coin";
			break;
		case Define.ITEM_KIND_RARE_COIN:
			directory = "item";
			if( isTresure )
				fileName = "tresure_rarecoin";
			else
				fileName = "item_rarecoin";
			break;
		}

		itemSprite = ResourcesLoader.Load2DSprite( directory, fileName, spriteH, spriteV );
		return itemSprite;
	}


	/// <summary>
	/// 報酬アイテム名取得
	/// </summary>
	/// <param name="reward">アイテムの種類とIDの入ったGetRewardオブジェクト</param>
	/// <param name="isShort">倉庫か?文言を短縮で使用するかどうか</param>
	/// <returns>報酬アイテム名</returns>
	public static string GetRewardItemName(GetReward reward, bool isShort = false, bool isRare = false)
	{
		string itemName = string.Empty;
		// Only the character case reads isShort and isRare. Pets and accessories show the name
		// alone, while the other kinds append "×" and the count.
		switch( reward.kind )
		{
		case Define.ITEM_KIND_CHARA:
			MChara mchara = DataManager.Instance.GetMChara( reward.item_id );
			if(isShort)
				itemName = mchara.name;
			else
				itemName = mchara.fullName;
			if(isRare)
            {
				string rankStar = string.Empty;
				// One star is added per step of m_rare_id, so a value of 3 prefixes "★★★".
				for(int i = 0; i < mchara.m_rare_id; i ++)
				{
					rankStar += "★";
				}
				itemName = rankStar + itemName;
            }
			break;
		case Define.ITEM_KIND_ENEMY:
			MPet mpet = DataManager.Instance.GetMPet( reward.item_id );
			itemName = mpet.name;
			break;
		case Define.ITEM_KIND_ACCESSORY:
			MAccessories accessories = DataManager.Instance.GetMAccessories( reward.item_id );
			itemName = accessories.name;
			break;
		case Define.ITEM_KIND_DIAMOND:
			itemName = Define.REWARD_NAME_DIA+"×"+reward.num.ToString();
			break;
		case Define.ITEM_KIND_ITEM:
			MItem mitem = DataManager.Instance.GetMItem( reward.item_id );
			itemName = mitem.name.ToString()+"×"+reward.num.ToString();
			break;
		case Define.ITEM_KIND_MONEY:
			itemName = Define.REWARD_NAME_MONEY+"×"+reward.num.ToString();
			break;
		case Define.ITEM_KIND_RARE_COIN:
			itemName = Define.RARECOIN_NAME+"×"+reward.num.ToString();
			break;
		}
		// An unlisted kind returns an empty string.
		return itemName;
	}
}
