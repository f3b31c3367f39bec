/*
 * Plays the login-bonus sequence. Init preloads one sound, spawns a Spine character, binds each
 * present to the matching grid child, hides the UI and starts ExecAnimation. That coroutine pops
 * in the background and speech bubble and stamps the second entry while naming its reward. It then
 * scrolls the grid one cell to reveal the third entry and names that reward too. Last, it shows
 * the back button and enables the entries' colliders. Update maps Escape to the back button only
 * when no popup, loading, scene load, quest result or menu is active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using NorveRio;

public class LoginBonusDirection : NHGameObject {
    /// <summary>
    /// Preloaded through InitSE in Init before ExecAnimation plays it with PlayExSE.
    /// </summary>
    private const int motion_se = 7;

	// キャラクタ画像
	public GameObject charaSpineEntity;
	public GameObject lilyPoint;
	GameObject	lily;

    // ここから表示する
    public GameObject layerBg;
	public GameObject layer1;
	public GameObject layer2;

    public UIScrollView scrollView;
    public UIGrid grid;

	public GameObject hukidashi;
	public UILabel hukidashiLabel;

	public UIButton backButton;

    List<MRewardPresent> presents;

    /// <summary>
    /// Filled in grid order by Init, and ExecAnimation reads indices 1 and 2, so presents needs at
    /// least three entries.
    /// </summary>
    private List<LoginStampEntity> lsEntityList = new List<LoginStampEntity>();

    public void Init(List<MRewardPresent> presents) {

        List<int> neededSeList = new List<int>();

        neededSeList.Add(motion_se);
        SoundManager.Instance.InitSE(neededSeList);

        this.presents = presents;

		// キャラクタ生成
		lily = CreateGameObject(charaSpineEntity, lilyPoint);
		lily.layer = 0;
		CharaSpineEntity spine = lily.GetComponent<CharaSpineEntity>();
		string charaName = "chara_" + 19.ToString("D4");
		spine.CreateSpineGameObject(charaName, 0.45f, "1_normal", Define.MOTIONS[0]);

        for (int i = 0; i < presents.Count; i++) {
            // The grid needs at least presents.Count children, and present i goes to child i.
            Transform grid_child = grid.GetChildList()[i];
			
			LoginStampEntity ls_entity = grid_child.GetComponent<LoginStampEntity>();
			lsEntityList.Add(ls_entity);
			ls_entity.Init(presents[i]);

			// Entry 0 starts stamped and the rest show their reward; entry 1 gets its stamp during
			// ExecAnimation.
			if (i == 0) {
                ls_entity.SetStamp();
			} else {
                ls_entity.SetReward();
			}
		}

		// Zero scale keeps the background and the bubble invisible until ExecAnimation scales them
		// up.
		SetScale(layerBg, 0, 0, 0);

		hukidashiLabel.text = string.Empty;
		SetScale(hukidashi, 0, 0, 0);

		backButton.gameObject.SetActive (false);

        layer1.SetActive(false);
        layer2.SetActive(false);

		// The colliders stay off until the last step of ExecAnimation.
		SetScrollEnable (false);

		StartCoroutine (ExecAnimation());

		return;

	}

	private IEnumerator ExecAnimation()
	{
		string item_name = string.Empty;

		// ちょっと待って　背景展開
		float time = 0.15f;
		// Each pop-in overshoots to 1.1 (the bubble to 1.05), then settles at 1.0, and each tween
		// finishes before the next step.
		SetScaleTo(layerBg, 1.1f, 1.1f, 1.1f, time, iTween.EaseType.linear);
		yield return new WaitForSeconds(time);

		time = 0.1f;
		SetScaleTo(layerBg, 1.0f, 1.0f, 1.0f, time, iTween.EaseType.linear);
		yield return new WaitForSeconds(time);

		time = 0.05f;
		yield return new WaitForSeconds(time);

        //  棗　ネームプレートとスタンプ表示
        layer1.SetActive(true);
        layer2.SetActive(true);

		// 吹き出し
		time = 0.2f;
		SetScaleTo(hukidashi, 1.05f, 1.05f, 1.05f, time, iTween.EaseType.linear);
		yield return new WaitForSeconds(time);

		time = 0.2f;
		SetScaleTo(hukidashi, 1.0f, 1.0f, 1.0f, time, iTween.EaseType.linear);
		yield return new WaitForSeconds(time);

		time = 1.6f;
		hukidashiLabel.text = Localization.Get("login_bonus_text1");
		yield return new WaitForSeconds(time);

		time = 0.2f;
		hukidashiLabel.text = string.Empty;
		SetScaleTo(hukidashi, 0, 0, 0, time, iTween.EaseType.linear);
		// The character plays motion 2 once and then goes back to looping motion 0.
		lily.GetComponent<CharaSpineEntity>().PlayAnimation(Define.MOTIONS[2], false);
		lily.GetComponent<CharaSpineEntity>().AddAnimation(Define.MOTIONS[0], true);
		yield return new WaitForSeconds(time);

		// 3個目をシャキーン
		time = 0.7f;
		yield return new WaitForSeconds(time);

		SoundManager.Instance.PlayExSE(motion_se);

		time = 0.7f;
		yield return new WaitForSeconds(time);
		// 一個目を押す
		time = 0.2f;
		// The stamp animation gets 0.2 s, the stamp sound plays, and after another 0.2 s the entry
		// switches to its stamped state.
		lsEntityList[1].ShowStampAnim();
		yield return new WaitForSeconds(time);

		SoundManager.Instance.PlaySE(SoundDefine.SE_LOGIN_STAMP);

		yield return new WaitForSeconds(time);
		lsEntityList[1].SetStamp();

		// 吹き出し
		time = 0.2f;
		SetScaleTo(hukidashi, 1.05f, 1.05f, 1.05f, time, iTween.EaseType.linear);
		yield return new WaitForSeconds(time);

		time = 0.2f;
		SetScaleTo(hukidashi, 1.0f, 1.0f, 1.0f, time, iTween.EaseType.linear);
		yield return new WaitForSeconds(time);

		time = 1.6f;
        item_name = GetItemName(presents[1]);

        SoundManager.Instance.PlaySE(SoundDefine.SE_UNIT_GET);

        hukidashiLabel.text = Localization.Get("login_bonus_text2").Replace("#item_name#", item_name);
		yield return new WaitForSeconds(time);

		// 3個目をシャーっと表示
		time = 0.6f;

		// The target x is one cell width to the left, and SpringPanel moves the scroll view there
		// with strength 8.
		Vector3 pos = new Vector3(-grid.cellWidth, scrollView.transform.localPosition.y, scrollView.transform.localPosition.z);
		SpringPanel.Begin(scrollView.gameObject, pos, 8);
		yield return new WaitForSeconds(time);

		lsEntityList[2].SetMask();

		// 吹き出し
		time = 0.2f;
		SetScaleTo(hukidashi, 1.05f, 1.05f, 1.05f, time, iTween.EaseType.linear);
		yield return new WaitForSeconds(time);

		time = 0.2f;
		SetScaleTo(hukidashi, 1.0f, 1.0f, 1.0f, time, iTween.EaseType.linear);
		yield return new WaitForSeconds(time);

        item_name = GetItemName(presents[2]);
        hukidashiLabel.text = Localization.Get("login_bonus_text3").Replace("#item_name#", item_name);

		// The back button appears 0.5 s before the colliders are enabled.
		backButton.gameObject.SetActive (true);
		time = 0.5f;
		yield return new WaitForSeconds(time);

		SetScrollEnable (true);

	}

	void Update () {

		// Each of these checks blocks the Escape handling for as long as its state is active.
		if (NHSingletonMonoBehaviour<DataManager>.Instance.isPopup) {
			return;
		}
		
		if (NHSingletonMonoBehaviour<DataManager>.Instance.isLoading) {
			return;
		}
		
		if (NHSingletonMonoBehaviour<SceneManager>.Instance.isSceneLoad) {
			return;
		}
		
		if (NHSingletonMonoBehaviour<DataManager>.Instance.questResult != null) {
			return;
		}
		
		if(NHSingletonMonoBehaviour<DataManager>.Instance.isMenu) {
			return;
		}

		// The back button must also be active, and ExecAnimation activates it only near its end.
		if(Input.GetKeyDown(KeyCode.Escape) && backButton.gameObject.GetActive() && backButton.IsButtonEvent()) {
			backButton.Click();
		}
	}

	private void SetScrollEnable( bool isEnable )
	{
		foreach( LoginStampEntity ls in lsEntityList )
		{
			BoxCollider2D bc = ls.GetComponent<BoxCollider2D>();
			bc.enabled = isEnable;
		}
	}


    /// <summary>
    /// item_id 0 gives Define.REWARD_NAME_DIA followed by x and the count, so num 50 gives that
    /// name plus x50. item_id 19 uses the item's own name, and any other id yields an empty string.
    /// </summary>
    private string GetItemName(MRewardPresent present) {
        string name = string.Empty;
        if (present.item_id == 0) {
            name = Define.REWARD_NAME_DIA + "x" + present.num.ToString();
        }
        else if (present.item_id == 19) {
            name = NHSingletonMonoBehaviour<DataManager>.Instance.GetMItem(present.item_id).name + "x" + present.num.ToString();
        }

        return name;
    }

}
