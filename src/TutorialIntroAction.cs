/*
 * Runs the tutorial intro talk, showing the next button when the talk entity reports its end.
 * While intro2Obj is inactive, a 30-frame countdown also shows it. Pressing next advances the
 * model a step, resets the countdown and hides the button.
 */
using UnityEngine;

/**
 * チュートリアル導入アクション
 */
public class TutorialIntroAction : RootAction {

    TutorialIntroModel mModel;

    public UIButton nextButtons;
    /// <summary>
    /// Frames left before the next button shows automatically; it is reset to 30 on each press and
    /// stays at 0 once reached.
    /// </summary>
    int count = 30;

	// Use this for initialization
	void Start () {
        mModel = GetComponent<TutorialIntroModel>();
        mModel.Init();

        mModel.talkentity.TalkEnd = delegate() {
            ShowNextButton();
        };

        nextButtons.onClickListener += delegate(GameObject obj) {
            OnClickNextButton(obj);
        };
    
        
        BGMUtil.PlayBGMForContent(SoundDefine.BGM_TUTORIAL_INTRO);

        NHSingletonMonoBehaviour<SceneManager>.Instance.fadeOutDirection.FadeOut();

        // Clears the popup and menu flags, which Update checks before accepting input.
        NHSingletonMonoBehaviour<DataManager>.Instance.isPopup = false;
        NHSingletonMonoBehaviour<DataManager>.Instance.isMenu = false;
	}
	
	// Update is called once per frame
	void Update () {
        // The countdown runs before the input guards, so it continues even while a popup is shown;
        // e.g. after 30 frames count reaches 0 and the button is shown once.
        if (mModel.intro2Obj.activeInHierarchy) {
        } else {
            if (count > 0) {
                count--;
                if (count == 0) {
                    ShowNextButton();
                }
            }
        }
        

		//ダイアログの表示中の場合は、処理を止めてダイアログを表示し続ける
		if(NHSingletonMonoBehaviour<DataManager>.Instance.isPopup){
			return;
		}
		if(NHSingletonMonoBehaviour<DataManager>.Instance.isLoading){
			return;
		}
		if(NHSingletonMonoBehaviour<SceneManager>.Instance.isSceneLoad){
			return;
		}
		if (NHSingletonMonoBehaviour<DataManager>.Instance.questResult != null){
			return;
		}
		if (NHSingletonMonoBehaviour<DataManager>.Instance.isMenu) {
			return;
		}

		// Escape clicks the next button when it is visible and accepting events; otherwise it asks
		// the talk entity to skip.
		if (Input.GetKeyDown(KeyCode.Escape)) {

			// 次へ強制実行
			if (nextButtons.gameObject.GetActive() && nextButtons.IsButtonEvent()) {
				nextButtons.Click();
			}else{
                // スキップ実行
                mModel.talkentity.PushSkip();
            }

		}
	}

    /**
	 * [命令]次へボタンを押した
	 */
    private void OnClickNextButton(GameObject button) {
		SoundManager.Instance.PlaySE(SoundDefine.SE_SEND);
	    mModel.NextStep();
	    count = 30;
	    HydeNextButton();
    }


	private void ShowNextButton() {
        nextButtons.gameObject.SetActive(true);
    }

    private void HydeNextButton() {
        nextButtons.gameObject.SetActive(false);
    }
}
