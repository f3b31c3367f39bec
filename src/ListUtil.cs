/*
 * Shuffles a copy of a list and provides comparison methods for sorting PChara and PPet lists.
 * Each comparer returns -1 when x should come first and 1 when y should. The stat comparers sort
 * the stat high to low, then m_rare_id high to low, then the character or pet id low to high. The
 * two rarity comparers are exact mirrors of each other.
 */
using System.Collections.Generic;

public static class ListUtil
{
	/// <summary>
	/// Fisher-Yates shuffle on a new list, so the caller's list keeps its order.
	/// </summary>
	public static List<T> Shuffle<T>(List<T> list)
    {
        List<T> newList = new List<T>(list);
        System.Random r = new System.Random();
        int count       = newList.Count;

        // A list of zero or one item comes back as an unchanged copy.
        while( count > 1 ) 
        {
            --count;
            // i runs 0 to count inclusive, so an item may stay put; with 3 items, slot 2 draws
            // from all 3, then slot 1 from the first 2.
            int i = r.Next(count + 1);
            T value = newList[i];
            newList[i] = newList[count];
            newList[count] = value;	
        }

        return newList;
    }
	
	/// <summary>
	/// Higher level first; ties go to higher m_rare_id, then lower m_chara_id; 0 only when all
	/// three match.
	/// </summary>
	public static int CompareCharaLevel( PChara x, PChara y)
	{
		if (x.level > y.level)
		{
			return -1;
		}
		else if (x.level < y.level)
		{
			return 1;
		}
		else if (x.m_rare_id > y.m_rare_id)
		{
			return -1;
		}
		else if (x.m_rare_id < y.m_rare_id)
		{
			return 1;
		}
		else if (x.m_chara_id > y.m_chara_id)
		{
			return 1;
		}
		else if (x.m_chara_id < y.m_chara_id)
		{
			return -1;
		}
		return 0;
	}
	
	/// <summary>
	/// Same order as CompareCharaLevel but led by atk.
	/// </summary>
	public static int CompareCharaAtk( PChara x, PChara y)
	{
		if (x.atk > y.atk)
		{
			return -1;
		}
		else if (x.atk < y.atk)
		{
			return 1;
		}
		else if (x.m_rare_id > y.m_rare_id)
		{
			return -1;
		}
		else if (x.m_rare_id < y.m_rare_id)
		{
			return 1;
		}
		else if (x.m_chara_id > y.m_chara_id)
		{
			return 1;
		}
		else if (x.m_chara_id < y.m_chara_id)
		{
			return -1;
		}
		return 0;
	}
	
	/// <summary>
	/// Same order as CompareCharaLevel but led by maxLife.
	/// </summary>
	public static int CompareCharaLife( PChara x, PChara y)
	{
		if (x.maxLife > y.maxLife)
		{
			return -1;
		}
		else if (x.maxLife < y.maxLife)
		{
			return 1;
		}
		else if (x.m_rare_id > y.m_rare_id)
		{
			return -1;
		}
		else if (x.m_rare_id < y.m_rare_id)
		{
			return 1;
		}
		else if (x.m_chara_id > y.m_chara_id)
		{
			return 1;
		}
		else if (x.m_chara_id < y.m_chara_id)
		{
			return -1;
		}
		return 0;
	}

	/// <summary>
	/// Higher m_rare_id first, then higher id, then lower m_chara_id.
	/// </summary>
	public static int CompareCharaRareU( PChara x, PChara y )
	{
		int u = 1;

		if (x.m_rare_id > y.m_rare_id)
		{
			return -u;
		}
		else if (x.m_rare_id < y.m_rare_id)
		{
			return u;
		}
		else if (x.id > y.id)
		{
			return -u;
		}
		else if (x.id < y.id)
		{
			return u;
		}
		else if (x.m_chara_id > y.m_chara_id)
		{
			return u;
		}
		else if (x.m_chara_id < y.m_chara_id)
		{
			return -u;
		}
		return 0;
	}
	
	public static int CompareCharaRareD( PChara x, PChara y)
	{
		// d = -1 flips every result of CompareCharaRareU: lower m_rare_id first, then lower id,
		// then higher m_chara_id.
		int d = -1;

		if (x.m_rare_id > y.m_rare_id)
		{
			return -d;
		}
		else if (x.m_rare_id < y.m_rare_id)
		{
			return d;
		}
		else if (x.id > y.id)
		{
			return -d;
		}
		else if (x.id < y.id)
		{
			return d;
		}
		else if (x.m_chara_id > y.m_chara_id)
		{
			return d;
		}
		else if (x.m_chara_id < y.m_chara_id)
		{
			return -d;
		}
		return 0;
	}
	
	/// <summary>
	/// Higher level first; ties go to higher m_rare_id, then lower m_pet_id.
	/// </summary>
	public static int ComparePetLevel( PPet x, PPet y)
	{
		if (x.level > y.level)
		{
			return -1;
		}
		else if (x.level < y.level)
		{
			return 1;
		}
		else if (x.m_rare_id > y.m_rare_id)
		{
			return -1;
		}
		else if (x.m_rare_id < y.m_rare_id)
		{
			return 1;
		}
		else if (x.m_pet_id > y.m_pet_id)
		{
			return 1;
		}
		else if (x.m_pet_id < y.m_pet_id)
		{
			return -1;
		}
		return 0;
	}

	/// <summary>
	/// Same order as ComparePetLevel but led by atk.
	/// </summary>
	public static int ComparePetAtk( PPet x, PPet y)
	{
		if (x.atk > y.atk)
		{
			return -1;
		}
		else if (x.atk < y.atk)
		{
			return 1;
		}
		else if (x.m_rare_id > y.m_rare_id)
		{
			return -1;
		}
		else if (x.m_rare_id < y.m_rare_id)
		{
			return 1;
		}
		else if (x.m_pet_id > y.m_pet_id)
		{
			return 1;
		}
		else if (x.m_pet_id < y.m_pet_id)
		{
			return -1;
		}
		return 0;
	}
	
	/// <summary>
	/// Same order as ComparePetLevel but led by maxLife.
	/// </summary>
	public static int ComparePetLife( PPet x, PPet y)
	{
		if (x.maxLife > y.maxLife)
		{
			return -1;
		}
		else if (x.maxLife < y.maxLife)
		{
			return 1;
		}
		else if (x.m_rare_id > y.m_rare_id)
		{
			return -1;
		}
		else if (x.m_rare_id < y.m_rare_id)
		{
			return 1;
		}
		else if (x.m_pet_id > y.m_pet_id)
		{
			return 1;
		}
		else if (x.m_pet_id < y.m_pet_id)
		{
			return -1;
		}
		return 0;
	}
}
