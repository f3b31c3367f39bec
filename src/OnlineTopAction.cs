/*
 * Runs the online top screen. Start ends the scene-load state, fades in, sends an app-view event,
 * starts BGM, initialises the model and wires the back, battle-edit and BP-add buttons. Back, by
 * button or escape, fades the music and screen before switching to my page. Battle-edit goes to
 * the online scene's edit entry.
 */
using UnityEngine;

public class OnlineTopAction : RootAction {

	OnlineTopModel mModel;
	
	/** 戻るボタン */
	public UIButton backButton;
	
	/** バトル編成ボタン */
	public UIButton battleEditButton;
	
	void Start () {

		NHSingletonMonoBehaviour<SceneManager>.Instance.isSceneLoad = false;
		NHSingletonMonoBehaviour<SceneManager>.Instance.fadeOutDirection.FadeOut(0.5f);
		GetZENNEMEX.GetGAna.SendAnalysisAppView("BATTLE");
		BGMUtil.PlayBGMForContent(SoundDefine.BGM_ONLINE_TOP);	//Bgm

		mModel = gameObject.GetComponent<OnlineTopModel>();
		mModel.Init();
		
		backButton.onClickListener += (obj)=>{OnClickBackButton(obj);};
		battleEditButton.onClickListener += (obj)=>{ClickBattleEditButton(obj);};

		mModel.bpEntity.addButton.onClickListener += (obj)=>{
			SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
			
			ShowNoBPPopUp(true);
		};
		
		// Comic 11 is shown only once: its status is set to 1 before the popup opens.
		if(ComicUtil.GetComicStatus(11)==0){
			ComicUtil.SetComicStatus(11, 1);
			
			GetRewardPopUpEntity comicPopup = CreateRewardPopup();
			comicPopup.InitComic(11);
		}
	}
	
	void Update () {
		if(CheckInputEscape()){
			OnClickBackButton(backButton.gameObject);
		}
	}
	
	//戻るボタン
	void OnClickBackButton(GameObject obj){
		SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
		
		//遷移開始
		NHSingletonMonoBehaviour<SceneManager>.Instance.isSceneLoad = true;
		
		//ボリュームを徐々に下げてBGMを停止
		SoundManager.Instance.StopBGM(true, Define.BGMFade);
		
		//画面暗転
		NHSingletonMonoBehaviour<SceneManager>.Instance.fadeOutDirection.FadeIn(0.3f);
		
		// The 0.5 s wait outlasts the 0.3 s fade so the screen is dark before the scene changes.
		NHSingletonMonoBehaviour<SceneManager>.Instance.GoToSceneWait(0.5f, Define.SCENE_MYPAGE, "top");
	}
	
	//バトル編成ボタンボタン
	void ClickBattleEditButton(GameObject obj){
		SoundManager.Instance.PlaySE(SoundDefine.SE_ENTER);
		
		NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene(Define.SCENE_ONLINE, "edit");
	}

	public override void EndBPHeal()
	{
		mModel.bpEntity.SetParam();
	}
}
