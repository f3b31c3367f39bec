/*
 * Runs the options popup. Init wires the OK button to clear DataManager's isTopWnd, then
 * initializes the damage toggle, sound slider and language button. Update lets Escape press OK
 * only when no popup, load, scene change, quest result or menu is active and the button is active.
 */
using UnityEngine;

public class OptionPopUpEntity : NorveRio.NHGameObject {

	public UIButton okButton;
	public OnDamageButton isOnDamegaButton;
	public SoundSlideBar soundSlideBar;
	public OptionLanguageButton optionLangaugeButton;

	public void Init(){
		// Each call to Init adds another handler, so Init is meant to run once per popup.
		okButton.onClickListener += obj => {
			OnOKButton();
			};
		isOnDamegaButton.Init();
		soundSlideBar.Init();
		optionLangaugeButton.Init();
	}

	private void OnOKButton () {
		NHSingletonMonoBehaviour<DataManager>.Instance.isTopWnd = false;
	}

	void Update () {
		if(NHSingletonMonoBehaviour<DataManager>.Instance.isPopup)
		{
			return;
		}
		if( NHSingletonMonoBehaviour<DataManager>.Instance.isLoading )
		{
			return;
		}
		if(NHSingletonMonoBehaviour<SceneManager>.Instance.isSceneLoad)
		{
			return;
		}
		if( NHSingletonMonoBehaviour<DataManager>.Instance.questResult != null)
		{
			return;
		}
		if(NHSingletonMonoBehaviour<DataManager>.Instance.isMenu)
		{
			return;
		}
		//ESCキーを検知
		if ( Input.GetKeyDown(KeyCode.Escape) && okButton.gameObject.GetActive() && okButton.IsButtonEvent()) {

			// 「はい」ボタンを実行
			okButton.Click();
		}
	}
}
