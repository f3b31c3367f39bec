/*
 * Drives the pre-battle screens. A waiting panel shows tips that rotate every 10 seconds, and a
 * matching panel shows both players' names and lead characters animated in step with an After
 * Effects animation. endListener fires when that animation completes. Awake builds a fixed Spine
 * character on the waiting layer and hides both panels. The shown flow is WaitLoad or WaitRoom,
 * then WaitMatchLoading, then OnlineBattleStart. Update treats Escape as the cancel button unless
 * a popup, loading, scene load, quest result or menu is active.
 */
using System.Collections;
using System.Collections.Generic;
using NorveRio;
using NHMoon;
using UnityEngine;

/// -----------------------------------------------------------------------------------
/// BattleStartDirection.cs
/// -----------------------------------------------------------------------------------
public class BattleStartDirection : NHGameObject
{
	/// <summary>
	/// Callback signature for endListener, which the matching animation invokes once it completes.
	/// </summary>
	public delegate void EndListener ();

	public GameObject charaSpineEntity = null;
	public GameObject effectSpineEntity = null;

	private GameObject lily = null;

	public GameObject onlineUI = null;
	public GameObject onlineMess = null; // オンライン探してます。だったり...
	public GameObject onlineLayer2 = null;
	public GameObject questMess = null; // 依頼に行きましょう。とか

	/// <summary>
	/// Gates the TipsChange loop. Clearing it stops the loop at the next wake-up, which then
	/// changes nothing and starts no new pass.
	/// </summary>
	private bool isTipsEnable = false;
	public UILabel tipsLabel = null;
	public UILabel loadingLabel = null;
	public UIButton cancelButton = null;

	public GameObject matchingLayer1 = null;
	public AfterEffectAnimation AE_online_matching = null;

	public GameObject matchingUI = null;
	public GameObject matchingLayer2 = null;
	public UILabel myNameLabel = null;
	public UILabel myHitokotoLabel = null;
	public UILabel otherNameLabel = null;
	public UILabel otherHitokotoLabel = null;
	public GameObject npcMessage = null;
	public GameObject matchingLayer3 = null;
	public GameObject myPoint = null;
	public GameObject otherPoint = null;

	private CharaSpineEntity my_chara;
	private CharaSpineEntity other_chara;

	public EndListener endListener;

	/// <summary>
	/// Lets WaitLoad run its setup only once per instance.
	/// </summary>
	private bool isLoad = false;

	void Awake ()
	{
		lily = CreateGameObject (this.charaSpineEntity, onlineLayer2);
		SetPosition (lily, -300, -80, 0, true);
		CharaSpineEntity charaSpineEntity = lily.GetComponent<CharaSpineEntity> ();
		// The number is padded to four digits, giving "chara_0019".
		string modelName = "chara_" + 19.ToString ("D4");
		charaSpineEntity.CreateSpineGameObject (modelName, 0.45f, "1_normal", Define.MOTIONS [0]);
        
		onlineUI.SetActive (false);
		matchingUI.SetActive (false);
	}

	// Use this for initialization
	void Start ()
	{
       
	}
    
	// Update is called once per frame
	void Update ()
	{
		//ローディング中は無効
		if (DataManager.Instance.isPopup) {
			return;
		}
		if (DataManager.Instance.isLoading) {
			return;
		}
		if (SceneManager.Instance.isSceneLoad) {
			return;
		}
		if (DataManager.Instance.questResult != null) {
			return;
		}
		if (DataManager.Instance.isMenu) {
			return;
		}
		//戻る
		if (Input.GetKeyDown (KeyCode.Escape) && cancelButton.gameObject.GetActive () && cancelButton.IsButtonEvent ()) {
			cancelButton.Click ();
		}
	}

	public void WaitLoad ()
	{
		if (isLoad) {
			return;
		}
		isLoad = true;
        
		onlineUI.SetActive (true);
		onlineMess.SetActive (false);
		// Unlike WaitRoom, this swaps the online search message for the quest message.
		questMess.SetActive (true); // 依頼に行きましょう。者に切替
		isTipsEnable = true;
        

		StartCoroutine (TipsChange ());
	}

	/// <summary>
	/// There is no guard here, so each call starts another TipsChange loop, and several loops then
	/// update the label independently.
	/// </summary>
	public void WaitRoom ()
	{
		onlineUI.SetActive (true);
		isTipsEnable = true;
		StartCoroutine (TipsChange ());
	}
    
    
	//Tipsの表示チェンジ
	private IEnumerator TipsChange ()
	{
		// Each pass shows the next message, waits 10 seconds and starts a fresh coroutine rather
		// than looping in place.
		if (isTipsEnable) {
			tipsLabel.text = DataManager.Instance.GetNextMWaitMessage ();
			yield return new WaitForSeconds (10);
			StartCoroutine (TipsChange ());
		}
	}

	public void WaitMatchLoading ()
	{
		onlineUI.SetActive (false);
		isTipsEnable = false;
        
		matchingUI.SetActive (true);
		InitMatching ();
		// Layers 2 and 3 stay hidden until the animation frame handlers in hoge turn them on.
		matchingLayer2.SetActive (false);
		matchingLayer3.SetActive (false);
		StartCoroutine (hoge());
	}

	private void InitMatching ()
	{
		// Needs DataManager.otherDto and tOnline to be filled before this runs, because the
		// opponent's data is read directly from them.
		myNameLabel.text = DataManager.Instance.GetTUser ().name;
		myHitokotoLabel.text = DataManager.Instance.GetTUser ().hitokoto;
        
		otherNameLabel.text = DataManager.Instance.otherDto.otherTUser.name;
		otherHitokotoLabel.text = DataManager.Instance.otherDto.otherTUser.hitokoto;
        
		// A 1P user id of 0 shows the NPC message.
		if (DataManager.Instance.tOnline.t_user_id_1p == 0) {
			npcMessage.SetActive (true);
		} else {
			npcMessage.SetActive (false);
		}
        
		int deckNo = PlayerPrefsUtil.LoadInt (Define.PREFS_KEY_DECK_NO);
		List<ulong> t_chara_id_list = DataManager.Instance.GetTCharaIdList (deckNo);
		// Only the first character of the saved deck is shown for the local player, and only the
		// first of the opponent's list for the other side.
		TChara charaTemp1 = DataManager.Instance.GetTChara (t_chara_id_list [0]);
		
		GameObject my_chara_part = CreateGameObject (charaSpineEntity, myPoint);
		//SPINE ChildアクティブはCANERAに。
		my_chara_part.layer = 0;
		my_chara = my_chara_part.GetComponent<CharaSpineEntity> ();
		string modelName1 = "chara_" + charaTemp1.m_chara_id.ToString ("D4");
		my_chara.CreateSpineGameObject (modelName1, 0.6f, "1_normal", Define.MOTIONS [0]);
		
		
		
		TChara charaTemp2 = DataManager.Instance.otherDto.otherTCharaList [0];
		
		GameObject other_chara_part = CreateGameObject (charaSpineEntity, otherPoint);
		//SPINE ChildアクティブはCANERAに。
		other_chara_part.layer = 0;
		other_chara = other_chara_part.GetComponent<CharaSpineEntity> ();
		string modelName2 = "chara_" + charaTemp2.m_chara_id.ToString ("D4");
		other_chara.CreateSpineGameObject (modelName2, 0.6f, "1_normal", Define.MOTIONS [0]);
		//左右反転
		SetScale (other_chara_part, -1, 1, 1);
	}

	/// <summary>
	/// Waits one frame, then hooks frame events: frame 14 brings the characters in, 25 shows layer
	/// 2, 60 hides it, and 102 sends the characters out. The handlers are assigned with =, so they
	/// replace any earlier handlers on this animation.
	/// </summary>
	private IEnumerator hoge()
	{
		yield return null;
		AE_online_matching.OnEnterFrame = (int frame) => {
			switch (frame) {
			case 14:
				StartCoroutine(SpineStartAnimation());
				break;
			case 25:
				matchingLayer2.SetActive(true);
				break;
			case 60:
				matchingLayer2.SetActive(false);
				break;
			case 102:
				StartCoroutine(SpineEndAnimation());
				break;
			}
		};
        
		AE_online_matching.OnAnimationComplete = () => {
			if (endListener != null)
				endListener ();
		};
		AE_online_matching.GoToAndStop(3);
		AE_online_matching.GoToAndPlay (0);
	}

	private IEnumerator SpineStartAnimation ()
	{
		matchingLayer3.SetActive (true);
	
		// Each character is first offset 300 outward, then given a 0.2 second linear AddMoveTo
		// with the opposite amount.
		AddPositionX (my_chara.gameObject, -300, true);
		AddPositionX (other_chara.gameObject, 300, true);
		float time = 0.2f;
		AddMoveTo (my_chara.gameObject, 300, 0, time, iTween.EaseType.linear);
		AddMoveTo (other_chara.gameObject, -300, 0, time, iTween.EaseType.linear);
			
		yield return new WaitForSeconds (time);
	}
	private IEnumerator SpineEndAnimation ()
	{
		//イベント中にゲーム中の敵と
		Vector3 scale = my_chara.transform.localScale;
		// Swaps the facing: my character takes its negated x scale and the opponent takes my
		// original x scale, so 1 and -1 become -1 and 1.
		SetScale (my_chara.gameObject, -scale.x, scale.y, scale.z);
		SetScale (other_chara.gameObject, scale.x, scale.y, scale.z);
		my_chara.PlayAnimation (Define.MOTIONS [1], true);
		other_chara.PlayAnimation (Define.MOTIONS [1], true);
		float time = 0.2f;
		AddMoveTo (my_chara.gameObject, -300, 0, time, iTween.EaseType.linear);
		AddMoveTo (other_chara.gameObject, 300, 0, time, iTween.EaseType.linear);
			
		yield return new WaitForSeconds (time);
        
		matchingLayer3.SetActive (false);
	}
    
	//マッチング完了で削除する
	public void OnlineBattleStart ()
	{
		// Destroy receives the CharaSpineEntity components, so Unity removes those components from
		// their objects.
		matchingUI.SetActive (false);
		Destroy (my_chara);
		Destroy (other_chara);
	}
}
