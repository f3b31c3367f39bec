/*
 * Trades for the rare-coin shop entry mRareCoinShopId through gacha/rarecoin_trade. On errorCode 0
 * it refreshes the user, character, pet and item data in DataManager through its setters. As in
 * the other request components, Request takes isLoading and shows the loading screen. Each
 * callback releases both before sending OK, FAILED or TIMEOUT.
 */
using UnityEngine;
using System;

public class GachaRarecoinTradeApi : MonoBehaviour,WWWKit.WWWCallback
{
	string TAG = "GachaRarecoinTradeApi";
	[NonSerialized]
	public GachaRarecoinTradeDto dto;

	public delegate void EndRequestListener(string status);
	public event EndRequestListener endRequestListener;
	string url = Define.BASE_URL + "gacha/rarecoin_trade";
	int time_out = 10;

	void WWWKit.WWWCallback.OnSuccess (string result){
		if(result==null){
			NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
			NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
			SendListener("FAILED");
			return;
		}
		NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
		dto = new GachaRarecoinTradeDto(result);
		// Four setters run in order on errorCode 0: user, characters, pets, items. Otherwise none
		// run, yet OK is still reported.
		if(dto.errorCode==0){
			NHSingletonMonoBehaviour<DataManager>.Instance.SetTUser(dto.tUser);
			NHSingletonMonoBehaviour<DataManager>.Instance.SetTCharaList(dto.tCharaList);
			NHSingletonMonoBehaviour<DataManager>.Instance.SetTPetList(dto.tPetList);
			NHSingletonMonoBehaviour<DataManager>.Instance.SetTItemList(dto.tItemList);
		}
		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
		SendListener("OK");
	}
	void WWWKit.WWWCallback.OnFaild (string result){
		NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
		SendListener("FAILED");
   	}
	void WWWKit.WWWCallback.OnTimeout (string result){
		NHSingletonMonoBehaviour<SceneManager>.Instance.HydeLoading();
		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = false;
		SendListener("TIMEOUT");
	}

	private void SendListener(String status){
		// No subscriber means the status is discarded.
		if (endRequestListener != null) {
			endRequestListener(status);
		}
	}

	public void Request(Int32 mRareCoinShopId){
		// Overlapping calls are dropped without a callback.
		if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading)
			return;
		NHSingletonMonoBehaviour<DataManager>.Instance.isLoading = true;
		
		WWWKit.WWWClient client = gameObject.AddComponent<WWWKit.WWWClient>();
		// The shop id goes under m_rare_coin_shop_id as decimal text.
		client.AddData("m_rare_coin_shop_id",mRareCoinShopId.ToString());
		client.Execute(url,time_out,null,this);
		
		NHSingletonMonoBehaviour<SceneManager>.Instance.ShowLoading();
		
	}
}
