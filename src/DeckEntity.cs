/*
 * Shows the party decks as horizontally scrolled pages, one PartyEntity per deck, together with
 * the totals for the deck in view. now_index is the page in view. ScrollParty moves it with a
 * spring animation and disables the party colliders until the move ends. The arrow button states
 * and the totals are then updated from now_index. The class also creates and destroys the
 * character-change and support-change screens from prefabs, and while isChenge is true, scrolling
 * is ignored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DeckEntity : NorveRio.NHGameObject
{

	public UILabel totalAtkLabel;
	//HP
	public UILabel totalLifeLabel;


	//フレンド協力用エンティティ
	public FriendIconEntity friendIconEntity;
	//ペットアイコン用エンティティ
	public PetIconEntity petIconEntity;

	//ScrollViewのオブジェクト
	public GameObject scrollView;
	//スクロールビューの子供のグリッドのオブジェクト
	public UIGrid grid;

	//パーティ編成、変更用のエンティティのリスト
	public List<PartyEntity> partyEntityList;

	/// <summary>
	/// Zero-based index of the deck in view; its deck number is this value plus one.
	/// </summary>
	int now_index = 0;

	//左ボタン
	public UIButton leftButton;
	//右ボタン
	public UIButton rightButton;

	//キャラクター変更画面中か否か
	public bool isChenge = false;

	//キャラクター変更画面のプレファブ格納用変数
	public GameObject changeCharaPrefab;
	public GameObject changeCharaObj;

	//フレンド協力画面用
	public GameObject changeHelpPrefab;
	public GameObject changeHelpObj;

	//マスク
	public UISprite maskSprite;

	//一時編成ボタン
	public UIButton adviceButton;

    //編成解除ボタン
    public UIButton clearDeckButton;

    void Start()
	{
		SetMask(false);
        SetScrollEnableButton();
	}

	void Update()
	{

	}

	//add:1 or -1 1だったら右にスクロールする、-1だったら左に。
	public void ScrollParty(int add)
	{
		if (isChenge)
		{
			return;
		}

		now_index += add;

		// Clamped to 0 through partyEntityList.Count - 1. With five decks, index 4 plus 1 stays 4.
		if (now_index <= 0)
		{
			now_index = 0;
		}
		else if (now_index >= partyEntityList.Count)
		{
			now_index = partyEntityList.Count - 1;
		}

        SetScrollEnableButton();

		// Each page is one grid cell wide, so page 2 with a cellWidth of 600 targets x = -1200.
		var pos = new Vector3(-grid.cellWidth * now_index, 0, 0);

		SpringPanel.Begin(scrollView, pos, 12);

		//PartyEntityの中にあるボタンの当たり判定をなくす
		SetPartyEntityCollider(false);

		//グリッドの移動は対象は存在しないので止める処理だけ記せば良い
		scrollView.GetComponent<SpringPanel>().onFinished = () => {
			//PartyEntityの中にあるボタンの当たり判定を戻す
			SetPartyEntityCollider(true);

			// Once the move ends, the icon colliders of the deck now in view are switched to match
			// isChenge.
			SetPartyCollider(isChenge);
		};

		SetTotalParam();
	}

	public bool isScrollEnable(bool right)
	{
		var act = false;

		if (right)
		{
			// Right is allowed while now_index is below 4, a fixed five-page limit that does not
			// depend on partyEntityList.Count.
			act = now_index < 4;
		}
		else
		{
			act = now_index > 0;
		}

		return act;
	}

    public void SetScrollEnableButton()
    {
        if (isScrollEnable(true))
        {
            rightButton.isEnabled = true;
        }
        else
        {
            rightButton.isEnabled = false;
        }

        if (isScrollEnable(false))
        {
            leftButton.isEnabled = true;
        }
        else
        {
            leftButton.isEnabled = false;
        }
    }

	public void SetPartyEntityCollider(bool isEnable)
	{
		foreach (var item in partyEntityList)
		{
			item.GetComponent<BoxCollider2D>().enabled = isEnable;

		}
	}

	//全デッキを編成する
	public void SetAllDeck()
	{
        // Initialises decks 1 to 5 from their stored character ids, so partyEntityList needs at
        // least five entries.
        for (int i = 0; i < 5; i++)
        {
            var deckNo = i + 1;
            var tCharaIdList = DataManager.Instance.GetTCharaIdList(deckNo);

            // The listener is set before Init so it is in place when that deck's icons finish.
            partyEntityList[i].InitListener = () => {
                //１つのデッキIconの生成が終わり次第、_PartyEntityのColliderを戻す
                SetPartyCollider(isChenge);
            };

            partyEntityList[i].Init(deckNo, tCharaIdList);
		}

		//コンプリートステータスの初期化
		SetTotalParam();
	}

	//トータルステータスの変更（端のバーに表示されるステータス）
	public void SetTotalParam()
	{
		totalAtkLabel.text = partyEntityList[now_index].GetTotalAtk().ToString();
		totalLifeLabel.text = partyEntityList[now_index].GetTotalLife().ToString();
	}

	//キャラクター変更画面エンティティのインスタンス化
	public ChangeCharaEntity CreateChangeEntity(GameObject target, Vector3 pos)
	{
		// Only the latest instance is kept in changeCharaObj, and DestoryChangeCharaEntity
		// destroys that one.
		changeCharaObj = CreateGameObject(changeCharaPrefab, target);
		//位置合わせ
		SetPosition(changeCharaObj, pos.x, pos.y, pos.z, true);

		return changeCharaObj.GetComponent<ChangeCharaEntity>();
	}

	//キャラクター変更画面エンティティの破棄
	public void DestoryChangeCharaEntity()
	{
		DestroyImmediate(changeCharaObj);
	}

	//フレンド協力変更画面エンティティのインスタンス化
	public ChangeHelpEntity CreateChangeHelpEntity(GameObject target, Vector3 pos)
	{
		changeHelpObj = CreateGameObject(changeHelpPrefab, target);
		//位置合わせ
		SetPosition(changeHelpObj,pos.x,pos.y,pos.z,true);

		return changeHelpObj.GetComponent<ChangeHelpEntity>();
	}

	//フレンド協力変更画面エンティティの破棄
	public void DestoryChangeHelpEntity()
	{
		DestroyImmediate(changeHelpObj);
	}

	//Deckの左右ボタンの表示を変更する
	public void SetActiveSlideButton(bool isActive)
	{
		leftButton.gameObject.SetActive(isActive);
		rightButton.gameObject.SetActive(isActive);

        if (isActive) {
            SetScrollEnableButton();
        }
	}

	public int GetNowDeckNo()
	{
		return now_index + 1;
	}

	//現在のデッキエンティティを取得
	public PartyEntity GetNowPartyEntity()
	{
		return partyEntityList[GetNowDeckNo() - 1];
	}

    //PartyEntityの中にあるIconのコライダー設定を変更する
	public void SetPartyCollider(bool flg)
	{
		var now_entity = GetNowPartyEntity();

		now_entity.SetIconCollider(flg);
	}

	//マスクの表示を切り替える
	public void SetMask(bool isActive)
	{
		if (maskSprite == null)
		{
			return;
		}

		maskSprite.enabled = isActive;
	}

}
