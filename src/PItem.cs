using UnityEngine;

/// <summary>
/// Item.
/// </summary>
public class PItem
{
	public int mItemId;
	public int num;
	public int kind;
	public string name;
	public int recipient_num;
	
	/// <summary>
	/// Initializes the item by TItem.
	/// </summary>
	/// <param name='tItem'>
	/// Item object.
	/// </param>
	public PItem(TItem tItem)
	{
		// Owned item; the count comes from player data and the kind and name from master data.
		MItem mItem = DataManager.Instance.GetMItem(tItem.m_item_id);
		
		mItemId = tItem.m_item_id;
		num = tItem.num;
		kind = mItem.kind;
		name = mItem.name;
	}
	
	/// <summary>
	/// Initializes by MItemId.
	/// </summary>
	/// <param name='mItemId'>
	/// Item ID.
	/// </param>
	public PItem(int mItemId, int recipient_num = 0)
	{
		MItem mItem = DataManager.Instance.GetMItem(mItemId);
		TItem tItem = DataManager.Instance.GetTItem(mItemId);
		
		if(tItem == null)	{
			num = 0;
		} else {
			num = tItem.num;
		}
		this.recipient_num = recipient_num;
		
		this.mItemId = mItem.id;
		kind = mItem.kind;
		name = mItem.name;
	}
	
	public PItem(){}
}
