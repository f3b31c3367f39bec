/*
 * Builds and shows one reward popup at a time. Init clears every label, sprite and animation
 * through ResetPopUp, then branches on the reward's add_status into a new, awakened, max-awakened
 * or present path. Each path calls SetImage to show a Spine character or a 2D sprite according to
 * the reward kind, then fills a label and scales the popup up from zero. The OK button appears
 * either at once or when an after-effect animation reports completion. Separate entry points show
 * area-unlock, comic and level-up messages, and the shared DataManager isPopup flag tells other
 * screens a popup is open.
 */
using System;
using UnityEngine;

public class GetRewardPopUpEntity : NorveRio.NHGameObject {

	public GameObject charaSpineEntity;
	public GameObject petSpineEntity;
	public GameObject spineField;
	public UI2DSprite item2DSprite;
	public UISprite getSprite;
	public UILabel overLabel;
	public UILabel centerLabel;
	public UILabel underLabel;

	public AfterEffectAnimation AE_NewGetAnim;
	public AfterEffectAnimation AE_AwakeCharaAnim;
	public AfterEffectAnimation AE_AwakePetAnim;
	public AfterEffectAnimation AE_AwakeAcceAnim;
	public AfterEffectAnimation AE_MaxCharaAnim;
	public AfterEffectAnimation AE_MaxPetAnim;
	public AfterEffectAnimation AE_MaxAcceAnim;

	public UIButton okButton;

	GetReward reward;

	private cZENNEMEXMgr ZENNEMEXMgr;

	/// <summary>
	/// Starting at zero scale keeps the popup invisible until an Init path's scale tween grows it
	/// to full size, so Init should run after Start, or Start's reset could land after the tween
	/// has begun.
	/// </summary>
	void Start () {
		SetScale( gameObject, 0, 0, 0 );
	}
	/// <summary>
	/// An add_status outside 1 to 4 leaves the popup reset, at zero scale and with no OK button,
	/// while isPopup is still set to true.
	/// </summary>
	public void Init ( GetReward reward ) {
		// Throws if no object named "ZENNEMEXMgr" exists in the scene.
		ZENNEMEXMgr = GameObject.Find( "ZENNEMEXMgr" ).GetComponent<cZENNEMEXMgr>();
		this.reward = reward;
		ResetPopUp();
		switch ( this.reward.add_status ) {
		case 1://New
			InitNew();
			break;
		case 2://Awake
			InitAwake();
			break;
		case 3://MAX Awake
			InitMax();
			break;
		case 4://present
			InitPresent();
			break;
		}

		// Only OnDestroy clears this flag, so the result and option screens below ignore Escape
		// for as long as this object exists.
		NHSingletonMonoBehaviour<DataManager>.Instance.isPopup = true;
	}

	/// <summary>
	/// Only kinds 1, 2 and 5 get an awake animation, and every other kind falls back to
	/// InitDefault. Characters use REWARD_POPUP_AWAKE_MAX_UP after their full name, while pets and
	/// accessories switch the suffix to REWARD_POPUP_AWAKE_UP.
	/// </summary>
	public void InitAwake () {
		SetImage ( reward );
		if ( CheckItem() ) {
			InitDefault();
			return;
		}
		// The analytics event is sent only for characters and reports the short name, while the
		// label below uses fullName.
		if(reward.kind == 1)
		{
			MChara chara = NHSingletonMonoBehaviour<DataManager>.Instance.GetMChara(reward.item_id);
			ZENNEMEXMgr.GetGAna.SendAnalysisAppEvent("CHARA",chara.name,"Awake",0);
		}
		AfterEffectAnimation ae = null;
		string name = string.Empty;
		string text = Define.REWARD_POPUP_AWAKE_MAX_UP;

		switch ( reward.kind ) {
		case 1:
			MChara chara = NHSingletonMonoBehaviour<DataManager>.Instance.GetMChara(reward.item_id);
			name = chara.fullName;
			underLabel.enabled = true;
			underLabel.text = name + text;
			ae = AE_AwakeCharaAnim;
			break;
		case 2:
			MPet pet = NHSingletonMonoBehaviour<DataManager>.Instance.GetMPet(reward.item_id);
			name = pet.name;
			text = Define.REWARD_POPUP_AWAKE_UP;
			underLabel.enabled = true;
			underLabel.text = name + text;
			ae = AE_AwakePetAnim;
			break;
		case 5:
			MAccessories acce = NHSingletonMonoBehaviour<DataManager>.Instance.GetMAccessories(reward.item_id);
			name = acce.name;
			text = Define.REWARD_POPUP_AWAKE_UP;
			underLabel.enabled = true;
			underLabel.text = name + text;
			ae = AE_AwakeAcceAnim;
			break;
		}

		// Grows the popup from zero to full scale over 0.2 seconds, played once.
		SetScaleTween( gameObject, Vector3.zero, Vector3.one,0.2f, UITweener.Style.Once );
		if ( ae != null ) {
			ae.gameObject.SetActive(true);
			ae.GoToAndPlay(0);
			// The OK button stays hidden until the animation ends, and Update's Escape check also
			// requires it to be active, so neither a click nor Escape can close the popup
			// mid-animation.
			ae.OnAnimationComplete = () => {
				okButton.gameObject.SetActive(true);
			};
		}
	}

	/// <summary>
	/// Returns early while data or a scene is loading. Escape clicks OK only when the button is
	/// active and IsButtonEvent allows it.
	/// </summary>
	void Update () {
		if( NHSingletonMonoBehaviour<DataManager>.Instance.isLoading )
		{
			return;
		}
		if(NHSingletonMonoBehaviour<SceneManager>.Instance.isSceneLoad)
		{
			return;
		}

		//ESCキーを検知
		if ( Input.GetKeyDown(KeyCode.Escape) && okButton.gameObject.GetActive() && okButton.IsButtonEvent()) {
			//OKボタンを実行
			okButton.Click();
		}
	}

	void OnDestroy () {
		NHSingletonMonoBehaviour<DataManager>.Instance.isPopup = false;
	}

	/// <summary>
	/// Text starts from a template with #ITEM# and #NUM# placeholders, defaulting to the dia name
	/// and "50" plus the dia unit. For a character reached from the gacha "top" part into the
	/// "effect" part, the item becomes rare coin with a value chosen by rarity R2, R3 or R4. Any
	/// other rarity there keeps the default "50" dia value. Outside that flow, and for pets and
	/// accessories, the item name is blanked and the value is the rarity's awake_add followed by
	/// REWARD_POPUP_MONEY_GET.
	/// </summary>
	public void InitMax () {
		SetImage ( reward );
		if ( CheckItem() ) {
			InitDefault();
			return;
		}
		if(reward.kind == 1)
		{
			MChara chara = NHSingletonMonoBehaviour<DataManager>.Instance.GetMChara(reward.item_id);
			ZENNEMEXMgr.GetGAna.SendAnalysisAppEvent("CHARA",chara.name,"AwakeMax",0);
		}
		AfterEffectAnimation ae = null;
		string name = string.Empty;
		string text = Define.REWARD_POPUP_AWAKE_MAX;
		string itemText = "#ITEM#";
		string itemName = Define.STR_NAME_DIA;
		string valueText = "#NUM#";
		string valueTextValue = "50"+Define.STR_UNIT_DIA;;

		switch ( reward.kind ) {
		case 1:
			MChara chara = NHSingletonMonoBehaviour<DataManager>.Instance.GetMChara(reward.item_id);
			name = chara.fullName;
			overLabel.enabled = true;
			if( NHSingletonMonoBehaviour<SceneManager>.Instance.mScene.PrevScene.scene == Define.SCENE_GACHA 
				&& NHSingletonMonoBehaviour<SceneManager>.Instance.mScene.PrevScene.parts == "top"
				&& NHSingletonMonoBehaviour<SceneManager>.Instance.mScene.NowScene.parts == "effect")
			{
				//好感度MAX
				itemName = Define.RARECOIN_NAME;
				if(chara.m_rare_id == (short)Common.Enum.Rare.R2)
				{
					valueTextValue = Define.BACK_RARECOIN_RARE_2+Define.STR_UNIT_COIN;
				}
				else if(chara.m_rare_id == (short)Common.Enum.Rare.R3)
				{
					valueTextValue = Define.BACK_RARECOIN_RARE_3+Define.STR_UNIT_COIN;
				}
				else if(chara.m_rare_id == (short)Common.Enum.Rare.R4)
				{
					valueTextValue = Define.BACK_RARECOIN_RARE_4+Define.STR_UNIT_COIN;
				}
			}else{
				// Blanking itemName makes #ITEM# simply disappear from the template when it is
				// replaced below.
				itemName = string.Empty;
				valueTextValue = NHSingletonMonoBehaviour<DataManager>.Instance.GetMRare(chara.m_rare_id).awake_add + Define.REWARD_POPUP_MONEY_GET;
			}
			ae = AE_MaxCharaAnim;
			break;
		case 2:
			MPet pet = NHSingletonMonoBehaviour<DataManager>.Instance.GetMPet(reward.item_id);
			name = pet.name;
			overLabel.enabled = true;
			itemName = string.Empty;
			valueTextValue = NHSingletonMonoBehaviour<DataManager>.Instance.GetMRare(pet.m_rare_id).awake_add + Define.REWARD_POPUP_MONEY_GET;
			ae = AE_MaxPetAnim;
			break;
		case 5:
			MAccessories acce = NHSingletonMonoBehaviour<DataManager>.Instance.GetMAccessories(reward.item_id);
			name = acce.name;
			overLabel.enabled = true;
			itemName = string.Empty;
			valueTextValue = NHSingletonMonoBehaviour<DataManager>.Instance.GetMRare(acce.m_rare_id).awake_add + Define.REWARD_POPUP_MONEY_GET;
			ae = AE_MaxAcceAnim;
			break;
		case 4:
			overLabel.enabled = true;
			overLabel.text = Define.REWARD_POPUP_ITEM_MAX;
			okButton.gameObject.SetActive(true);
			return;
		case 6:
			overLabel.enabled = true;
			overLabel.enabled = true;
			overLabel.text = Define.REWARD_POPUP_MONEY_MAX;
			okButton.gameObject.SetActive(true);
			return;
		case 7:
			overLabel.enabled = true;
			overLabel.text = Define.REWARD_POPUP_RARECOIN_MAX;
			okButton.gameObject.SetActive(true);
			return;
		}

		// Placeholders are replaced only after the switch. For example, for a pet whose rarity has
		// awake_add 500, #ITEM# is removed and #NUM# becomes "500" followed by
		// REWARD_POPUP_MONEY_GET.
		text = text.Replace(itemText, itemName);
		text = text.Replace(valueText, valueTextValue);

		overLabel.text = name + text;

		SetScaleTween( gameObject, Vector3.zero, Vector3.one,0.2f, UITweener.Style.Once );
		if ( ae != null ) {
			ae.gameObject.SetActive(true);
			ae.GoToAndPlay(0);
			ae.OnAnimationComplete = () => {
				okButton.gameObject.SetActive(true);
			};
		}
	}

	/// <summary>
	/// For characters, a PlayerPrefs flag keyed "m_chara_id_" plus item_id records that the New
	/// animation has been shown. For example, item 12 uses "m_chara_id_12". A character already
	/// flagged gets the plain default popup instead.
	/// </summary>
	public void InitNew () {
		SetImage ( reward );
		if ( CheckItem() ) {
			InitDefault();
			return;
		}
		if(reward.kind == 1)
		{
			if(PlayerPrefsUtil.LoadBool("m_chara_id_"+reward.item_id))
			{
				InitDefault();
				return;
			}
		}
		if(reward.kind == 1)
		{
			if(PlayerPrefsUtil.LoadBool("m_chara_id_"+reward.item_id))
			{
				InitDefault();
				return;
			}else{
				// Saving before the animation plays means any later reward of the same character
				// takes the default path, even if this popup is closed early.
				PlayerPrefsUtil.SaveBool("m_chara_id_"+reward.item_id,true);
			}
		}
		underLabel.enabled = true;
		underLabel.text = ItemUtil.GetRewardItemName( reward,false, true);

		SetScaleTween( gameObject, Vector3.zero, Vector3.one,0.2f, UITweener.Style.Once );
		AE_NewGetAnim.gameObject.SetActive(true);
		AE_NewGetAnim.GoToAndPlay(0);
		// Reveals OK only when the new-get animation finishes.
		AE_NewGetAnim.OnAnimationComplete = () => {
			okButton.gameObject.SetActive(true);
		};
	}
	/// <summary>
	/// Kind 1 builds a Spine character under spineField and hides the 2D sprite. Kind 2 loads an
	/// enemy image at 430 by 206, and kinds 3 to 7 take their sprite from ItemUtil. For any other
	/// kind, nothing here changes.
	/// </summary>
	private void SetImage ( GetReward reward ) {

		GameObject go = null;
		string motion_title = string.Empty;

		switch ( reward.kind ) {
		case 1:

			item2DSprite.gameObject.SetActive( false );
			go = CreateGameObject( charaSpineEntity, spineField );
			CharaSpineEntity chara_se = go.GetComponent<CharaSpineEntity>();
			float size_chara = 0.45f;
			// D4 pads the id to four digits, so item 7 gives "chara_0007".
			motion_title = "chara_"+reward.item_id.ToString("D4");
			chara_se.CreateSpineGameObject( motion_title, size_chara, "1_normal", Define.MOTIONS[0] );
			go.layer = 0; //集合対策

			AddPositionZ(go,-50, true);
			// Plays MOTIONS[2] once and queues MOTIONS[0] looping after it, so the one-shot motion
			// settles back into the loop.
			chara_se.PlayAnimation( Define.MOTIONS[2], false );
			chara_se.AddAnimation( Define.MOTIONS[0], true );
			break;
		case 2:
			spineField.SetActive( false );
			// Uses the same four-digit padding, so item 3 loads from "enemy_0003".
			string enemyFilePath = "enemy_"+ reward.item_id.ToString("D4");
			string dateFileName = "mini_chara";
			int width = 430;
			int height = 206;

			item2DSprite.gameObject.SetActive( true );
			item2DSprite.sprite2D =  ResourcesLoader.Load2DSprite(enemyFilePath,dateFileName,width,height);

			item2DSprite.MakePixelPerfect ();
			break;
		case 3:
			spineField.SetActive( false );
			item2DSprite.gameObject.SetActive( true );
			item2DSprite.sprite2D =  ItemUtil.GetRewardItemSprite( reward.kind, reward.item_id,false );
			item2DSprite.MakePixelPerfect ();
			break;
		case 4:
			spineField.SetActive( false );
			item2DSprite.gameObject.SetActive( true );
			item2DSprite.sprite2D =  ItemUtil.GetRewardItemSprite( reward.kind, reward.item_id,false );
			item2DSprite.MakePixelPerfect ();
			break;
		case 5:
			spineField.SetActive( false );
			item2DSprite.gameObject.SetActive( true );
			item2DSprite.sprite2D =  ItemUtil.GetRewardItemSprite( reward.kind, reward.item_id,false );
			item2DSprite.MakePixelPerfect ();
			break;
		case 6:
			spineField.SetActive( false );
			item2DSprite.gameObject.SetActive( true );
			item2DSprite.sprite2D =  ItemUtil.GetRewardItemSprite( reward.kind, reward.item_id,false );
			item2DSprite.MakePixelPerfect ();
			break;
		case 7:
			spineField.SetActive( false );
			item2DSprite.gameObject.SetActive( true );
			item2DSprite.sprite2D =  ItemUtil.GetRewardItemSprite( reward.kind, reward.item_id,false );
			item2DSprite.MakePixelPerfect ();
			break;
		}
	}
	/// <summary>
	/// Unlike the other reward paths, there is no CheckItem fallback and no animation here. The
	/// item name sits on its own line above REWARD_POPUP_PRESENT_GET, and OK is usable immediately.
	/// </summary>
	public void InitPresent () {
		SetImage ( reward );
		string text = "#ITEM#\n"+Define.REWARD_POPUP_PRESENT_GET;
		text = text.Replace("#ITEM#",ItemUtil.GetRewardItemName( reward,false,false));
		getSprite.enabled = true;
		underLabel.enabled = true;
		underLabel.text = text;
		okButton.gameObject.SetActive(true);

		SetScaleTween( gameObject, Vector3.zero, Vector3.one,0.2f, UITweener.Style.Once );
	}
	/// <summary>
	/// This is the fallback for kinds without a dedicated animation and for characters already
	/// seen. The item name is followed directly by REWARD_POPUP_ITEM_GET on one line, and OK is
	/// shown at once.
	/// </summary>
	public void InitDefault () {
		SetImage ( reward );
		string text = "#ITEM#"+Define.REWARD_POPUP_ITEM_GET;
		text = text.Replace("#ITEM#",ItemUtil.GetRewardItemName( reward,false,true));
		getSprite.enabled = true;
		underLabel.enabled = true;
		underLabel.text = text;
		okButton.gameObject.SetActive(true);

		SetScaleTween( gameObject, Vector3.zero, Vector3.one,0.2f, UITweener.Style.Once );
	}
	/// <summary>
	/// Returns true for every kind except 1, 2 and 5, meaning the reward has no dedicated
	/// animation.
	/// </summary>
	private bool CheckItem () {
		if( reward.kind == 1 
			|| reward.kind == 2 
			|| reward.kind == 5 )
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Hides all labels, images and animations and the OK button. It does not touch spineField or
	/// any label's fontSize.
	/// </summary>
	private void ResetPopUp () {
		overLabel.enabled = false;
		underLabel.enabled = false;
		centerLabel.enabled = false;
		item2DSprite.gameObject.SetActive( false );
		getSprite.enabled = false;
		AE_NewGetAnim.gameObject.SetActive( false );
		AE_AwakeCharaAnim.gameObject.SetActive( false );
		AE_AwakePetAnim.gameObject.SetActive( false );
		AE_AwakeAcceAnim.gameObject.SetActive( false );
		AE_MaxCharaAnim.gameObject.SetActive( false );
		AE_MaxPetAnim.gameObject.SetActive( false );
		AE_MaxAcceAnim.gameObject.SetActive( false );
		okButton.gameObject.SetActive(false);
	}

//	エリア解放ポップアップ
	public void InitDiffType (int diff_type) {
		ResetPopUp();
		string txtDifType = string.Empty;
		switch (diff_type) {
		case (int)Common.Enum.DiffType.Easy:
			txtDifType = "EASY";
			break;
		case (int)Common.Enum.DiffType.Normal:
			txtDifType = "NORMAL";
			break;
		case (int)Common.Enum.DiffType.Hard:
			txtDifType = "HARD";
			break;
		}

		string filePath = "difftype";
		string dateFileName = diff_type.ToString();

		item2DSprite.gameObject.SetActive( true );
		item2DSprite.sprite2D =  ResourcesLoader.Load2DSprite(filePath,dateFileName,389,170);
		item2DSprite.MakePixelPerfect ();

		getSprite.enabled = true;
		getSprite.spriteName = Localization.Get("label_open_difftype");
		getSprite.MakePixelPerfect ();

		underLabel.enabled = true;
		// ResetPopUp does not restore font sizes, so this size persists on the label.
		underLabel.fontSize = 28;
		underLabel.text = txtDifType +Define.REWARD_POPUP_AREA_OPEN;
		okButton.gameObject.SetActive(true);

		SetScaleTween( gameObject, Vector3.zero, Vector3.one,0.2f, UITweener.Style.Once );
	}

	//	まんがポップアップ
	public void InitComic (int comicId) {
		ResetPopUp();
		
		string titleText = string.Empty;
		titleText = Define.COMIC_POPUPLIST_TEXTS[comicId];
		
		string filePath = "comic_"+comicId.ToString("D2");
		string dateFileName = Localization.Get("comic01");

		item2DSprite.gameObject.SetActive( true );
		item2DSprite.sprite2D =  ResourcesLoader.Load2DSprite(filePath,dateFileName,740,493);
		item2DSprite.MakePixelPerfect ();
		SetScale(item2DSprite.gameObject,0.5f,0.5f,1);
		AddPositionY(item2DSprite.gameObject,50,true);

		underLabel.enabled = true;
		underLabel.fontSize = 32;
		underLabel.text = "「"+titleText+"」\n"+Define.REWARD_POPUP_COMIC_OPEN;
		okButton.gameObject.SetActive(true);
		ComicUtil.SetComicStatus(comicId,Comic.comic_status_id.OPEN);

		SetScaleTween( gameObject, Vector3.zero, Vector3.one,0.2f, UITweener.Style.Once );
	}

	//	クエストレベルアップポップアップ
	public void InitPlLvUp () {
		// Shows a fixed two-line message in the center label at size 32, with OK available at
		// once.
		ResetPopUp();
		
		string text = "最大APが1増えました！\n"
			+ "APが全回復しました！";
		
		centerLabel.enabled = true;
		centerLabel.fontSize = 32;
		centerLabel.text = text;
		okButton.gameObject.SetActive(true);
		
		SetScaleTween( gameObject, Vector3.zero, Vector3.one,0.2f, UITweener.Style.Once );
	}
}
