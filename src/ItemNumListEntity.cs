/*
 * Shows owned item counts in labels indexed by item id. Every non-null label is reset to "0", then
 * each TItem with m_item_id up to 18 writes its num into the label at that index, if that label is
 * not null.
 */
using System.Collections.Generic;
using NorveRio;

public class ItemNumListEntity : NHGameObject
{
	public List<UILabel> itemNumList = new List<UILabel>();

	public void SetData(List<TItem> tItem)
	{
		this.ResetNum();
		foreach (TItem current in tItem)
		{
			if (current.m_item_id <= 18)
			{
				if (!(this.itemNumList[current.m_item_id] == null))
				{
					this.itemNumList[current.m_item_id].text = current.num.ToString();
				}
			}
		}
	}

	private void ResetNum()
	{
		foreach (UILabel current in this.itemNumList)
		{
			if (!(current == null))
			{
				current.text = "0";
			}
		}
	}
}
