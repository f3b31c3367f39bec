using UnityEngine;
using System.Collections.Generic;
using NorveRio;

/// <summary>
/// ShopTop用ModelClass
/// </summary>
public class ShopTopModel : NHGameObject
{
	public List<MShop> mShopList = new List<MShop>();
	private AbsPrimeManager.ReceiptData receipt_data;
	//Constractor
	public ShopTopModel ()
	{

	}

	// Use this for initialization
	void Start ()
	{
		
	}
    
	/// <summary>
	/// m_shop_id 
	/// </summary>
	/// <returns>The MShop.</returns>
	public MShop GetMShop(int m_shop_id){
		return mShopList.Find (x => x.id == m_shop_id);
	}

	/// <summary>
	/// The first match is returned, or null when no product has this id.
	/// </summary>
	public MShop GetMShopForProductId(string product_id){
		return mShopList.Find (x => x.product_id == product_id);
	}

	/// <summary>
	/// Gets the allowset Array dataStrings.
	/// </summary>
	/// <returns>The product identifiers.</returns>
	public string[] GetProductIdentifiers ()
	{
		// Null is returned only when the list was set to null; an empty list gives an empty array.
		if (mShopList == null) {
			return null;
		}
		string[] ret = new string[mShopList.Count];
	
		int i = 0;
		foreach (MShop shopData in mShopList) {
			// Order follows mShopList, and duplicate product ids are kept.
			ret [i++] = shopData.product_id;
		}
		return ret;
	}

}
