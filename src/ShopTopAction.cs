/*
 * Runs the shop screen: Start wires the buttons, fills userMoneyEntity from DataManager, registers
 * itself as the purchase callback and requests the MShop list. That list builds one dia entry per
 * diaList placeholder and hands every product id to primeManager. A dia purchase runs as a fixed
 * chain: confirm popup, RequestCheckBuyApi, primeManager.PaymentRequest, PurchaseSuccess,
 * ConsumeRequest, ConsumeSuccess, then RequestBuyApi, which stores the returned TUser and shows
 * the dia count before and after. primeManager.isPrime is shared state: every tap handler returns
 * at once while it is true. SetOnBattle switches to a mode where only the dia and caution buttons
 * respond.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GetZENNEMEX;

public class ShopTopAction : RootAction,AbsPrimeManager.PurchaseCallback
{
    private ShopTopModel mModel;
    public UIButton banner1Button;
    public UIButton banner2Button;
    public UI2DSprite banner1Sprite;
    public UI2DSprite banner2Sprite;
    public UIButton backButton;
    public UIButton healApButton;
    public UIButton healBpButton;
    public UIButton extendCharaButton;
    public UIButton rareCoinButton;
    public UIButton cautionButton;
	public GameObject shopDiaPrefab;
	/// <summary>
	/// Placeholder objects whose names must parse as integer MShop ids; SetDiaData replaces each
	/// matched entry with an object built from shopDiaPrefab and leaves unmatched ones in place.
	/// </summary>
	public List<GameObject> diaList = new List<GameObject>();
    public UserMoneyEntity userMoneyEntity;
	private PrimeiOSManager primeiOSManager;
	private PrimeAndroidManager primeAndroidManager;

	/// <summary>
	/// Reached once PaymentRequest completes. The receipt is read back from AbsPrimeManager
	/// storage, and its product_id is consumed; the next step of the chain is ConsumeSuccess.
	/// </summary>
	void AbsPrimeManager.PurchaseCallback.PurchaseSuccess()
	{
		// 購入成功時の処理
		AbsPrimeManager.ReceiptData receiptData = AbsPrimeManager.LoadReceiptData();
        NHSingletonMonoBehaviour<DataManager>.Instance.primeManager.ConsumeRequest(receiptData.product_id);
    }
        
    /// <summary>
    /// Clears isPrime so the shop's buttons respond again. Only PAYMENT_ERROR_CANCEL shows a popup;
    /// every other code, listed or not, returns silently.
    /// </summary>
    void AbsPrimeManager.PurchaseCallback.PurchaseFailed(int error_code)
    {
        // 購入失敗/キャンセル時の処理
        NHSingletonMonoBehaviour<DataManager>.Instance.primeManager.isPrime = false;

        switch (error_code) {
        case (int)AbsPrimeManager.PAYMENT_ERROR.PAYMENT_ERROR_NOT_FINISH:
            // ダイアログ生成中にアプリが閉じられた(Androidのみ)
            break;
        case (int)AbsPrimeManager.PAYMENT_ERROR.PAYMENT_ERROR_API:
            break;
        case (int)AbsPrimeManager.PAYMENT_ERROR.PAYMENT_ERROR_CANCEL:
            // 購入キャンセル
            ShowSingleClosePopUp(Define.POPUP_MES_SHOP_TITLE, Define.POPUP_MES_SHOP_CANCEL);
            break;
        case (int)AbsPrimeManager.PAYMENT_ERROR.PAYMENT_ERROR_SHOP:
            break;
        case (int)AbsPrimeManager.PAYMENT_ERROR.PAYMENT_ERROR_TIMEOUT:
            break;
        }
    }

    void AbsPrimeManager.PurchaseCallback.ConsumeSuccess()
    {
        // Cleared before the server call, so taps are accepted again while RequestBuyApi is still
        // pending.
        NHSingletonMonoBehaviour<DataManager>.Instance.primeManager.isPrime = false;

        AbsPrimeManager.ReceiptData receiptData = AbsPrimeManager.LoadReceiptData();
		TimeUtil.UpdateApiTimeStamp();
        // The stored receipt is only cleared when RequestBuyApi succeeds, so it is still readable
        // here and on any later PurchaseSuccess or ConsumeSuccess.
        RequestBuyApi(receiptData);
    }
	
    /// <summary>
    /// Set only by SetOnBattle; it blocks the back button and makes SetDiaData offset the colliders
    /// of dia buttons it builds.
    /// </summary>
    private bool isBattle;
    /// <summary>
    /// Vertical shift passed to AddPositionY for the Panel in battle mode; button collider centers
    /// are set to its negation, (0, 1300).
    /// </summary>
    private float moveY = -1300f;
    public Camera battleCamera;
    private void Start(){
        GetGAna.SendAnalysisAppView("SHOP");
        // When isPlayShopBgm is already true, PlayMypageBGM runs after 0.1 s; otherwise the flag
        // is only set to true, so the first visit skips that call and later visits make it.
        if(NHSingletonMonoBehaviour<DataManager>.Instance.isPlayShopBgm)
        {
            Invoke("PlayMypageBGM", 0.1f);
        }else{
            NHSingletonMonoBehaviour<DataManager>.Instance.isPlayShopBgm=true;
        }
        
        mModel = GetComponent<ShopTopModel>();
        backButton.onClickListener += (obj) => {OnClickBackButton(obj);};
        healApButton.onClickListener += (obj) => {OnClickHealApButton(obj);};
        healBpButton.onClickListener += (obj) => {OnClickHealBpButton(obj);};
        extendCharaButton.onClickListener += (obj) => {OnClickExtendCharaButton(obj);};
        rareCoinButton.onClickListener += (obj) => {OnClickRareCoinButton(obj);};
        cautionButton.onClickListener += (obj) => {OnClickCautionButton(obj);};
        banner1Button.onClickListener += (obj) => {OnClickTapjoyBanner(obj);};
        banner2Button.onClickListener += (obj) => {OnClickGachaBanner(obj);};
        userMoneyEntity.SetUserData(
                NHSingletonMonoBehaviour<DataManager>.Instance.GetTUser(),
                NHSingletonMonoBehaviour<DataManager>.Instance.GetPItem());

        // Must happen before any purchase so PurchaseSuccess, PurchaseFailed and ConsumeSuccess
        // are delivered to this screen.
        NHSingletonMonoBehaviour<DataManager>.Instance.primeManager.SetCallBack(this);

        string banner1AssetName = "shop_001";
        // Each sprite is loaded at the width and height of the UI2DSprite it goes into.
        Sprite banner1 = ResourcesLoader.Load2DSprite(banner1AssetName,"banner1",banner1Sprite.width,banner1Sprite.height);
        Sprite banner2 = ResourcesLoader.Load2DSprite(banner1AssetName,"banner2",banner2Sprite.width,banner2Sprite.height);
        banner1Sprite.sprite2D = banner1;
        banner1Sprite.MakePixelPerfect();
        banner2Sprite.sprite2D = banner2;
        banner2Sprite.MakePixelPerfect();

        // Dia entries and product ids exist only after this request answers; until then diaList
        // holds only the placeholders.
        RequestMShopDataApi();
    }

    /// <summary>
    /// Order matters relative to Start: if this runs before Start, Start still adds its listeners
    /// to the cleared buttons afterwards. cautionButton keeps its listener and only gets its
    /// collider moved.
    /// </summary>
    public void SetOnBattle()
    {
        isBattle = true;
        
        backButton.ClearEvent();
        healApButton.ClearEvent();
        healApButton.LockBackgroundColor(Color.gray);
        healBpButton.ClearEvent();
        healBpButton.LockBackgroundColor(Color.gray);
        extendCharaButton.ClearEvent();
        extendCharaButton.LockBackgroundColor(Color.gray);
        rareCoinButton.ClearEvent();
        rareCoinButton.LockBackgroundColor(Color.gray);
        banner1Button.gameObject.SetActive(false);
        banner2Button.gameObject.SetActive(false);

        battleCamera.enabled = true;
        AddPositionY(FindChildTransform(gameObject,"Panel"),moveY);

        // Collider centers become (0, 1300), the negation of moveY; SetDiaData applies the same
        // offset to dia buttons built while isBattle is set.
        backButton.GetComponent<BoxCollider2D>().center = new Vector2(0,-moveY);
        cautionButton.GetComponent<BoxCollider2D>().center = new Vector2(0,-moveY);
    }

    private void Update(){
        if(CheckInputEscape()){
            OnClickBackButton(backButton.gameObject);
        }
    }

    private void SetDiaData(){
        for(int i=0;i<diaList.Count;i++){
            // int.Parse throws if a placeholder name is not an integer; a null result leaves that
            // placeholder untouched.
            MShop mObj = mModel.GetMShop(int.Parse(diaList[i].name));
            if(mObj != null){
                // The placeholder in diaList is overwritten with the newly created object, so a
                // second SetDiaData call would parse the new objects' names instead.
                diaList[i] = CreateGameObject(shopDiaPrefab,diaList[i].gameObject);

                ShopDiaEntity entity = diaList[i].GetComponent<ShopDiaEntity>();
                entity.SetData(mObj);

                if(isBattle){
                    entity.button.GetComponent<BoxCollider2D>().center = new Vector2(0,-moveY);
                }

                // The handler captures mObj and entity, which are declared inside the loop body,
                // so each button keeps its own; diaList[i] would instead read the shared i after
                // the loop has ended.
                entity.button.onClickListener += (obj) => {
                    if(NHSingletonMonoBehaviour<DataManager>.Instance.primeManager.isPrime)
                    {
                        return;
                    }
                    SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);

                    CommonPopupEntity popupEntity = CreatePopUp(CommonPopupEntity.ButtonType.YES_NO,gameObject);
                    popupEntity.SetTitleLabel(Define.POPUP_MES_SHOP_TITLE);
                    string detail =Define.POPUP_MES_SHOP_DIA_DETAIL;
                    detail = detail.Replace("#item_name#", mObj.name);
                    popupEntity.SetDetailLabel(detail);
                    popupEntity.yesButton.onClickListener += obj2 => {
                        SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
                        popupEntity.Hide();
						//Client check
						TimeUtil.UpdateApiTimeStamp();
                        // Uses entity.mShop.id, the MShop given to SetData; RequestCheckBuyApi
                        // waits 0.18 s before sending.
                        StartCoroutine(RequestCheckBuyApi(entity.mShop.id));
                    };
                    popupEntity.noButton.onClickListener += obj2 => {
                        SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
                        popupEntity.Hide();
                    };
                    popupEntity.Show();
                };
            }
        }
    }

    //BackButton
    private void OnClickBackButton(GameObject obj){
        // Battle mode never leaves through this handler, including the Escape path from Update.
        if(isBattle){
            return;
        }
        if(NHSingletonMonoBehaviour<DataManager>.Instance.primeManager.isPrime)
        {
            return;
        }
        SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
        //Return to the previous scene
        NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(Define.SCENE_MYPAGE,"top");
    }

    private void OnClickHealApButton(GameObject obj){
        if(NHSingletonMonoBehaviour<DataManager>.Instance.primeManager.isPrime)
        {
            return;
        }
        SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
        //ApPopup
        ShowNoAPPopUp(true);
    }

    private void OnClickHealBpButton(GameObject obj){
        if(NHSingletonMonoBehaviour<DataManager>.Instance.primeManager.isPrime)
        {
            return;
        }
        SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
        //BpPopup
        ShowNoBPPopUp(true);
    }

    private void OnClickExtendCharaButton(GameObject obj){
        if(NHSingletonMonoBehaviour<DataManager>.Instance.primeManager.isPrime)
        {
            return;
        }
        SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		TUser user = NHSingletonMonoBehaviour<DataManager>.Instance.GetTUser();
		// The extension adds 2 and the total may not exceed 9999: at 9997 the result 9999 is
		// allowed, at 9998 the result 10000 shows error 113010 and nothing is requested.
		if (user.max_chara + 2 > 9999) {
            ShowErrorPopUp(gameObject, 113010, null);
			return;
		}

        string detail = Define.POPUP_MES_SHOP_EXTEND_DETAIL;
        // #before# is the current max_chara, #after# is that plus 2, and #dia# is the held dia
        // count, e.g. 100 becomes 102.
        detail = detail.Replace("#before#", user.max_chara.ToString()).Replace("#after#", (user.max_chara + 2).ToString()).Replace("#dia#", user.GetHaveDiaNum().ToString());
        CommonPopupEntity popupEntity = CreatePopUp(CommonPopupEntity.ButtonType.YES_NO,gameObject,
            Define.POPUP_MES_SHOP_TITLE,detail,null,null);
        popupEntity.yesButton.onClickListener += obj2 => {
            SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
            popupEntity.Hide();
			//Client check
			TimeUtil.UpdateApiTimeStamp();
            StartCoroutine(RequestAddCharaNumApi());
        };
        popupEntity.noButton.onClickListener += obj2 => {
            SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
            popupEntity.Hide();
        };
        popupEntity.Show();
    }

    private void OnClickRareCoinButton(GameObject obj){
        if(NHSingletonMonoBehaviour<DataManager>.Instance.primeManager.isPrime)
        {
            return;
        }
        SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
        //Move to the gacha scene
        NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(Define.SCENE_GACHA,"rarecoinchara");
    }

    private void OnClickCautionButton(GameObject obj){
        if(NHSingletonMonoBehaviour<DataManager>.Instance.primeManager.isPrime)
        {
            return;
        }
        SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
        Application.OpenURL(Define.URL_CAUTION);
    }

    private void OnClickTapjoyBanner(GameObject obj){
        if(NHSingletonMonoBehaviour<DataManager>.Instance.primeManager.isPrime)
        {
            return;
        }
        SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
        GetTapjoy.OnShowOffers();
    }

    private void OnClickGachaBanner(GameObject obj){
        if(NHSingletonMonoBehaviour<DataManager>.Instance.primeManager.isPrime)
        {
            return;
        }
        SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
        NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(Define.SCENE_GACHA,"top");
    }

    //Communication////////////////////////////////////////////
    private void RequestMShopDataApi(){
        // Each call builds a fresh ShopDataApi object, which the listener destroys; a retry calls
        // this method again and so gets a new object.
        ShopDataApi apiObj = CreateGameObject("Prefabs/Api/ShopDataApi",gameObject).GetComponent<ShopDataApi>();
        apiObj.endRequestListener += (status) => {
            if(status == "OK"){
                if(apiObj.dto.errorCode == 0){
                    // mShopList must be set before SetDiaData, which looks each placeholder up in
                    // it.
                    mModel.mShopList = apiObj.dto.mShopList;
                    SetDiaData();

                    List<string> idList = new List<string>();
                    for ( int i = 0; i < mModel.mShopList.Count; i++ ) {
                        idList.Add( mModel.mShopList[ i ].product_id );
                    }
                    // Product ids are passed in mShopList order, including entries that had no
                    // placeholder.
                    NHSingletonMonoBehaviour<DataManager>.Instance.primeManager.SetProductIdentifiers(idList.ToArray());
                }else{
                    ShowErrorPopUp(gameObject, apiObj.dto.errorCode, null);
                }
            }else if(status == "TIMEOUT" || status == "FAILED"){
                string message = Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY;
                // Single-button popup whose only action is to retry the same request.
                CommonPopupEntity entity = CreatePopUp(1,gameObject,Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE,message
                    ,"str_retry",string.Empty);
                entity.yesButton.onClickListener += (   obj) => {
                    SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
                    entity.Hide();
                    RequestMShopDataApi();
                };
                entity.Show();
            }else{
                // Any status other than OK, TIMEOUT or FAILED is reported as error 900001.
                ShowErrorPopUp(gameObject, 900001, null);
            }
            Destroy(apiObj.gameObject);
        };
        apiObj.Request();
    }

    /// <summary>
    /// Waits 0.18 s, then asks the server to raise max_chara; the retry path restarts the
    /// coroutine, including the wait.
    /// </summary>
    private IEnumerator RequestAddCharaNumApi(){
        //Delay of button
        yield return new WaitForSeconds(0.18f);

        ShopAddCharaNumApi apiObj = CreateGameObject("Prefabs/Api/ShopAddCharaNumApi",gameObject).GetComponent<ShopAddCharaNumApi>();
        apiObj.endRequestListener += (status) => {
            if(status == "OK"){
                if(apiObj.dto.errorCode == 0){
						// Sent before SetTUser, so the event reports max_chara as it was before
						// the extension.
						GetGAna.SendAnalysisAppEvent("CHARA", NHSingletonMonoBehaviour<DataManager>.Instance.GetTUser().max_chara.ToString(), "AddCharaNum", 0);	
                    NHSingletonMonoBehaviour<DataManager>.Instance.SetTUser(apiObj.dto.tUser);
                    userMoneyEntity.SetUserData(
                            NHSingletonMonoBehaviour<DataManager>.Instance.GetTUser(),
                            NHSingletonMonoBehaviour<DataManager>.Instance.GetPItem());
                    Destroy(apiObj.gameObject);
                    ShowSingleClosePopUp(Define.POPUP_MES_SHOP_TITLE,Define.POPUP_MES_SHOP_EXTEND_BUY_DETAIL);
                }else{
                    ShowErrorPopUp(gameObject, apiObj.dto.errorCode, null);
                }
            }else if(status == "TIMEOUT" || status == "FAILED"){
                string message = Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY;
                CommonPopupEntity entity = CreatePopUp(1,gameObject,Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE,
                    message,"str_retry",string.Empty);
                entity.yesButton.onClickListener += (   obj) => {
                    SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
                    entity.Hide();
                    StartCoroutine(RequestAddCharaNumApi());
                };
                entity.Show();
            }else{
                ShowErrorPopUp(gameObject, 900001, null);
            }
            Destroy(apiObj.gameObject);
        };
        apiObj.Request();
    }

	/// <summary>
	/// First step of a dia purchase: the server answers with a tRecipt whose product_id and payload
	/// go to PaymentRequest. A retry restarts this coroutine with the same mShopId.
	/// </summary>
	private IEnumerator RequestCheckBuyApi(int mShopId){
		yield return new WaitForSeconds(0.18f);

		ShopCheckBuyApi apiObj = CreateGameObject("Prefabs/Api/ShopCheckBuyApi",this.gameObject).GetComponent<ShopCheckBuyApi>();
		apiObj.endRequestListener += (status) => {
			if(status == "OK"){
				if(apiObj.dto.errorCode == 0){
                    string productId = apiObj.dto.tRecipt.product_id;
                    string payload = apiObj.dto.tRecipt.payload;
						GetGAna.SendAnalysisAppEvent("CHARA", apiObj.dto.tRecipt.num.ToString(), "BUY DIA", 0);	
                    // From here on, the outcome arrives through the PurchaseCallback methods, not
                    // through this listener.
                    NHSingletonMonoBehaviour<DataManager>.Instance.primeManager.PaymentRequest(productId,payload);    
				}else{
					ShowErrorPopUp(gameObject, apiObj.dto.errorCode, null);
				}
			}else if(status == "TIMEOUT" || status == "FAILED"){
				string message = Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY;
				CommonPopupEntity entity = CreatePopUp(1,gameObject,Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE,message
				                                 ,"str_retry",string.Empty);
				entity.yesButton.onClickListener += ( obj) => {
					SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
					entity.Hide();
					StartCoroutine(RequestCheckBuyApi(mShopId));
				};
				entity.Show();
			}else{
				ShowErrorPopUp(gameObject, 900001, null);
			}
			Destroy(apiObj.gameObject);
		};
		apiObj.Request(mShopId);
	}

    /// <summary>
    /// Last step of the chain: sends the consumed receipt to the server. SetTUser must run before
    /// ShowSuccessPopUp, which derives the before count from the updated user.
    /// </summary>
    private void RequestBuyApi(AbsPrimeManager.ReceiptData receiptData){
        ShopBuyApi apiObj = CreateGameObject("Prefabs/Api/ShopBuyApi",gameObject).GetComponent<ShopBuyApi>();
        apiObj.endRequestListener += (status) => {
            if(status == "OK"){
                if(apiObj.dto.errorCode == 0){
                    NHSingletonMonoBehaviour<DataManager>.Instance.SetTUser(apiObj.dto.tUser);
                    userMoneyEntity.SetUserData(
                            NHSingletonMonoBehaviour<DataManager>.Instance.GetTUser(),
                            NHSingletonMonoBehaviour<DataManager>.Instance.GetPItem());
					// Runs only on success, so after an error or timeout the stored receipt
					// remains.
					AbsPrimeManager.ResetReceiptData();

                    ShowSuccessPopUp(receiptData.product_id);
                    Destroy(apiObj.gameObject);
                }else{
                    ShowErrorPopUp(gameObject, apiObj.dto.errorCode, null);
                }
            }else if(status == "TIMEOUT" || status == "FAILED"){
                string message = Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY;
                CommonPopupEntity entity = CreatePopUp(1,gameObject,Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE,
                    message,"str_retry",string.Empty);
                entity.yesButton.onClickListener += (   obj) => {
                    SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
                    entity.Hide();
                    // The retry sends the receiptData captured by this call without reloading it
                    // from storage.
                    RequestBuyApi(receiptData);
                };
                entity.Show();
            }else{
                ShowErrorPopUp(gameObject, 900001, null);
            }
            Destroy(apiObj.gameObject);
        };
        apiObj.Request(receiptData);
    }

    private void ShowSuccessPopUp(string product_id){
        // Every "sq_" in product_id becomes "SQ_" before the lookup, e.g. "sq_100" is looked up as
        // "SQ_100".
        MShop mShop = mModel.GetMShopForProductId(product_id.Replace("sq_","SQ_"));
        TUser user = NHSingletonMonoBehaviour<DataManager>.Instance.GetTUser();
        // The user already includes the purchase, so subtracting the pack's num gives the earlier
        // count: holding 150 after a 100 pack shows #before# 50 and #after# 150.
        int before = user.GetHaveDiaNum() - mShop.num;

        string detail = Define.POPUP_MES_SHOP_DIA_SUCCESS;
        detail = detail.Replace("#before#",before.ToString()).Replace("#after#",user.GetHaveDiaNum().ToString());
        ShowSingleClosePopUp(Define.POPUP_MES_SHOP_TITLE,detail);
    }
	//Out of Action///////////////////////////////////////////
	//Called after healing
	public override void EndAPHeal(){
		userMoneyEntity.SetUserData(
			NHSingletonMonoBehaviour<DataManager>.Instance.GetTUser(),
			NHSingletonMonoBehaviour<DataManager>.Instance.GetPItem());
	}

	//Called after healing
	public override void EndBPHeal(){
		// Same redraw as EndAPHeal, for the BP heal.
		userMoneyEntity.SetUserData(
			NHSingletonMonoBehaviour<DataManager>.Instance.GetTUser(),
			NHSingletonMonoBehaviour<DataManager>.Instance.GetPItem());
    }
}
