/*
 * Runs the sell screen: taps on the character list add characters to sellEntity's selection, and
 * the sell button confirms that selection and sends it through CharaSellApi. Taps in the sell area
 * come back through OnClickSellIcon, and every selection change refreshes the money label. After a
 * successful sale, the sold icons are removed from the grid and the selection is cleared.
 */
using System.Collections;
using UnityEngine;

public class UnitSellAction : RootAction
{
	public UIButton mBackButton;
	public UIButton mDoSellButton;
	public UIButton mCancelButton;
	public SellEntity sellEntity;
	public ChangeCharaEntity changeCharaEntity;

	void Start() {
		Invoke("PlayMypageBGM", 0.1f);

		changeCharaEntity.InitSell(sellEntity);
		changeCharaEntity.InitListener = SetIconEvents;

		sellEntity.SetMoneyLabel();
		sellEntity.OnClickSellIcon = OnClickSellIcon;
		InitButton();
	}

	/// <summary>
	/// Characters with deck or leader equal to 1 are refused with an alert, as are any for which
	/// sellEntity.isAddSell returns false; only the rest are selected. Icons whose button already
	/// reports IsButtonEvent are skipped.
	/// </summary>
	private void SetIconEvents(bool is_fadeout) 
	{
		for (int idx = 0; idx < changeCharaEntity.allIconEntityList.Count; idx++) {
			CharaIconEntity entity = changeCharaEntity.allIconEntityList[idx];
			if (entity.button.IsButtonEvent()) {
				continue;
			}
			entity.button.onClickListener += delegate(GameObject obj) {
				if (entity.pChara.deck == 1 || entity.pChara.leader == 1) {
					SoundManager.Instance.PlaySE(SoundDefine.SE_ALERT);
				} else if (!changeCharaEntity.sellEntity.isAddSell(entity.pChara.id)) {
					SoundManager.Instance.PlaySE(SoundDefine.SE_ALERT);
				} else {
					SoundManager.Instance.PlaySE(SoundDefine.SE_CHARA_SELECT);
					changeCharaEntity.SelectIcon(entity);
					sellEntity.SetMoneyLabel();
				}
			};
		}
	}


	/// <summary>
	/// Finds the first list icon with the given id and passes it to SelectIcon without the deck,
	/// leader or isAddSell checks; an unknown id does nothing.
	/// </summary>
	private void OnClickSellIcon(ulong t_chara_id) 
	{
		foreach (CharaIconEntity i in changeCharaEntity.allIconEntityList) {
			if (i.pChara.id == t_chara_id) {
				SoundManager.Instance.PlaySE(SoundDefine.SE_CHARA_SELECT);
				changeCharaEntity.SelectIcon(i);
				sellEntity.SetMoneyLabel();
				break;
			}
		}
	}

	void Update()
	{
		if (CheckInputEscape())
		{
			OnClickBackButton(mBackButton.gameObject);
		}
	}

	private void InitButton()
	{
		mBackButton.onClickListener += delegate(GameObject obj) {
			OnClickBackButton(obj);
		};
		mDoSellButton.onClickListener += delegate(GameObject obj) {
			OnClickDoSellButton(obj);
		};
		mCancelButton.onClickListener += delegate(GameObject obj) {
			OnClickCancelButton(obj);
		};
	}
	
	void OnClickBackButton(GameObject obj)
	{
		SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
		NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(Define.SCENE_UNIT, "list");
	}
	
	/// <summary>
	/// With nothing selected, only an alert plays. Otherwise a two-button popup asks for
	/// confirmation after #num# and #money# are replaced; for example, 3 characters worth 1500 give
	/// "3" and "1500". Yes starts the request and No just closes.
	/// </summary>
	void OnClickDoSellButton(GameObject obj)
	{
		if (sellEntity.GetSellNum() <= 0) {
			SoundManager.Instance.PlaySE(SoundDefine.SE_ALERT);
		} else {
			SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
			CommonPopupEntity popupEntity = CreatePopUp(2, gameObject);
			popupEntity.SetTitleLabel(Define.POPUP_MES_CHARA_SELL_TITLE);
			string err_mes = Define.POPUP_MES_CHARA_SELL_DETAIL;
			int num = sellEntity.GetSellNum();
			ulong money = sellEntity.GetSellMoney();
			err_mes = err_mes.Replace("#num#", num.ToString());
			err_mes = err_mes.Replace("#money#", money.ToString());
			popupEntity.SetDetailLabel(err_mes);
			popupEntity.yesButton.onClickListener += delegate(GameObject obj2) {
				SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
				TimeUtil.UpdateApiTimeStamp();
				StartCoroutine(RequestSellApi());
				popupEntity.Hide();
			};
			popupEntity.noButton.onClickListener += delegate(GameObject obj3) {
				SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
				popupEntity.Hide();
			};
			popupEntity.Show();
		}
	}

	/// <summary>
	/// The api object is created 0.18 seconds after the coroutine starts, and a retry restarts the
	/// coroutine, so it waits again.
	/// </summary>
	private IEnumerator RequestSellApi()
	{
		yield return new WaitForSeconds(0.18f);
		
		CharaSellApi apiObj = CreateGameObject("Prefabs/Api/CharaSellApi", gameObject).GetComponent<CharaSellApi>();
		apiObj.endRequestListener += (string status) => {
			if (status == "OK") {
				if (apiObj.dto.errorCode == 0) {
					// Sold icons leave allIconEntityList and are destroyed immediately, so
					// Reposition below lays out only the remaining children; with Destroy the
					// removal would be deferred and Reposition would still see them.
					foreach (UnityEngine.Transform child in changeCharaEntity.grid.GetChildList()) {
						CharaIconEntity iconEntity = child.GetComponent<CharaIconEntity>();
						if (sellEntity.GetTCharaIdList().Contains(iconEntity.pChara.id)) {
							changeCharaEntity.allIconEntityList.Remove(iconEntity);
							DestroyImmediate(child.gameObject);
						}
					}
					changeCharaEntity.grid.Reposition();
					changeCharaEntity.scrollView.GetComponent<UIScrollView>().ResetPosition();
					changeCharaEntity.UpdateUnitCnt();
					
					// Clearing has to come after the loop, because the loop reads GetTCharaIdList
					// to decide what to remove.
					sellEntity.ALLClear();
					sellEntity.SetMoneyLabel();
				} else {
					ShowErrorPopUp(gameObject, apiObj.dto.errorCode);
				}
			} else if (status == "TIMEOUT" || status == "FAILED") {
				string err_mes = Define.POPUP_MESS_REQUEST_TIME_OUT_RETRY;
				CommonPopupEntity entity = CreatePopUp(1, gameObject, Define.POPUP_MESS_REQUEST_TIME_OUT_TITLE, err_mes, "str_retry");
				entity.yesButton.onClickListener += delegate(GameObject obj) {
					SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
					entity.Hide();
					StartCoroutine(RequestSellApi());
				};
				entity.Show();
			} else {
				ShowErrorPopUp(gameObject, 900001);
			}
			Destroy(apiObj.gameObject);
		};
		// Sends the ids that are selected when the delayed coroutine reaches this line.
		apiObj.Request(sellEntity.GetTCharaIdList());
	}
	
	void OnClickCancelButton(GameObject obj)
	{
		// Leaves for the list scene exactly as the back button does, without clearing the
		// selection first.
		SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
		NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(Define.SCENE_UNIT, "list");
	}
}
