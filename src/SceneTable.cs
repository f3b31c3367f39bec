using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// What each scene holds, which own components a prefab carries where no code asks for them, and
/// how many entries an inspector list holds. Everything else is a blank placeholder.
/// </summary>
public static class SceneTable
{
	public static void Register ()
	{
		Player.RegisterScene (Define.SCENE_LOGO, () => Screen (typeof(LoadedAction)));
		Player.RegisterScene (Define.SCENE_TITLE, () => Screen (typeof(LoadedAction)));
		Player.RegisterScene (Define.SCENE_USER_REGIST, () => Screen (typeof(LoadedAction)));
		Player.RegisterScene (Define.SCENE_TUTORIAL, () => Screen (typeof(LoadedAction)));
		Player.RegisterScene (Define.SCENE_MYPAGE, () => Screen (typeof(LoadedAction), typeof(FooterAction)));
		Player.RegisterScene (Define.SCENE_QUEST, () => { Player.Blank ("BackgroundPanel").transform.Find ("Map"); Player.Blank ("QUESTCamera"); Screen (typeof(LoadedAction), typeof(FooterAction)); });
		Player.RegisterScene (Define.SCENE_UNIT, () => Screen (typeof(UnitAction), typeof(FooterAction)));
		Player.RegisterScene (Define.SCENE_GACHA, () => Screen (typeof(LoadedAction), typeof(FooterAction)));
		Player.RegisterScene (Define.SCENE_SHOP, () => Screen (typeof(LoadedAction), typeof(FooterAction)));
		Player.RegisterScene (Define.SCENE_ONLINE, () => Screen (typeof(LoadedAction), typeof(FooterAction)));
		Player.RegisterScene (Define.SCENE_MENU, () => Screen (typeof(LoadedAction), typeof(FooterAction)));
		Player.RegisterScene (Define.SCENE_QUEST_BATTLE, () => { Player.Blank ("QuestBattlePanel"); Battle (typeof(QuestBattleAction), typeof(QuestBattleModel)); });
		Player.RegisterScene (Define.SCENE_ONLINE_BATTLE, () => { Player.Blank ("Footer Root", typeof(FooterAction)); Battle (typeof(OnlineBattleAction), typeof(OnlineBattleModel)); });
		Player.RegisterScene (Define.SCENE_TUTORIAL_BATTLE, () => Battle (typeof(TutorialBattleAction), typeof(TutorialBattleModel)));

		Panel (Define.SCENE_LOGO, "top", typeof(LogoTopAction), typeof(LogoTopModel));
		Panel (Define.SCENE_TITLE, "top", typeof(TitleTopAction), typeof(TitleTopModel));
		Panel (Define.SCENE_TITLE, "policy", typeof(TitlePolicyAction));
		Panel (Define.SCENE_TITLE, "download", typeof(TitleDownloadAction));
		Panel (Define.SCENE_TUTORIAL, "intro", typeof(TutorialIntroAction), typeof(TutorialIntroModel));
		Panel (Define.SCENE_USER_REGIST, "top", typeof(RegistUserAction), typeof(RegistUserModel));
		Panel (Define.SCENE_TUTORIAL, "charaadd", typeof(CharaAddAction));
		Panel (Define.SCENE_TUTORIAL, "comic", typeof(TutorialComicAction), typeof(TutorialComicModel));
		Panel (Define.SCENE_MYPAGE, "top", typeof(MypageTopAction), typeof(MypageTopModel));
		Panel (Define.SCENE_QUEST, "area", typeof(QuestAreaAction), typeof(QuestAreaModel));
		Panel (Define.SCENE_QUEST, "edit", typeof(QuestEditAction), typeof(QuestEditModel));
		Panel (Define.SCENE_QUEST, "edit2", typeof(QuestEditAction2), typeof(QuestEditModel));
		Panel (Define.SCENE_QUEST, "treasure", typeof(QuestTreasureAction), typeof(QuestTreasureModel));
		Panel (Define.SCENE_UNIT, "list", typeof(UnitListAction), typeof(UnitModel));
		Panel (Define.SCENE_UNIT, "detail1", typeof(UnitDetail1Action), typeof(UnitModel));
		Panel (Define.SCENE_UNIT, "detail2", typeof(UnitDetail2Action), typeof(UnitModel));
		Panel (Define.SCENE_UNIT, "equip", typeof(UnitEquipAction), typeof(UnitModel));
		Panel (Define.SCENE_UNIT, "party", typeof(UnitPartyAction), typeof(UnitPartyModel));
		Panel (Define.SCENE_UNIT, "sell", typeof(UnitSellAction));
		Panel (Define.SCENE_UNIT, "pet", typeof(UnitPetAction), typeof(UnitModel));
		Panel (Define.SCENE_GACHA, "top", typeof(GachaTopAction), typeof(GachaModel));
		Panel (Define.SCENE_GACHA, "ticket", typeof(GachaTicketAction), typeof(GachaModel));
		Panel (Define.SCENE_GACHA, "rarecoinchara", typeof(GachaRarecoincharaAction), typeof(GachaModel));
		Panel (Define.SCENE_GACHA, "rarecoinitem", typeof(GachaRarecoinitemAction), typeof(GachaModel));
		Panel (Define.SCENE_GACHA, "effect", typeof(GachaEffectAction), typeof(GachaModel));
		Panel (Define.SCENE_SHOP, "top", typeof(ShopTopAction), typeof(ShopTopModel));
		Panel (Define.SCENE_ONLINE, "top", typeof(OnlineTopAction), typeof(OnlineTopModel));
		Panel (Define.SCENE_ONLINE, "edit", typeof(OnlineEditAction), typeof(OnlineEditModel));
		Panel (Define.SCENE_MENU, "item", typeof(MenuItemAction), typeof(MenuModel));
		Panel (Define.SCENE_MENU, "comic", typeof(MenuComicAction));
		Player.RegisterPrefab ("Prefabs/Manager/EffectPoolManager", typeof(EffectPoolManager));
		Player.RegisterPrefab ("takeoverPrefab", typeof(TitleTakeoverAction));
		Player.RegisterPrefab ("passwordPrefab", typeof(MenuPasswordAction));
		Player.RegisterPrefab ("changeHelpPrefab", typeof(ChangeHelpEntity));
		Panel (Define.SCENE_UNIT, "strong", typeof(UnitStrongAction), typeof(UnitModel));
		Panel (Define.SCENE_UNIT, "evol", typeof(UnitEvolAction), typeof(UnitModel));

		Player.RegisterList (typeof(FadeOutDirection), "loadingSprites", 4);
		Player.RegisterList (typeof(CharaAddAction), "addCharaButtons", 4);
		Player.RegisterList (typeof(QuestBattleModel), "battleIconButtonList", 6);
		Player.RegisterList (typeof(BGEntity), "skyList", 3);
		Player.RegisterList (typeof(BGEntity), "bgList", 3);
		Player.RegisterList (typeof(TutorialLilyEntity), "maskSprites", 7);
		// The battle result's chest and item places.
		Player.RegisterPrefab ("battleResultEntity", typeof(BattleResultEntity));
		BattleResultEntity result = Loaded<BattleResultEntity> ("battleResultEntity");
		for (int i = 0; i < 5; i++) { result.tresureGrid.transform.Find ("Tresure" + i); result.itemGrid.transform.Find ("Item" + i); }
		// Each value counts up in the VLabel under its object; the area number and its sprite share a holder that a treasure stage hides.
		foreach (var (obj, label) in new[] { (result.timeObj, result.timeVLabel), (result.moneyObj, result.moneyVLabel), (result.expObj, result.expVLabel) }) { label.name = "VLabel"; label.transform.parent = obj.transform; }
		Transform area = result.stageTitleObj.transform.Find ("Area");
		result.areaNumLabel.transform.parent = area;
		result.areaSprite.transform.parent = area;
		Player.RegisterList (typeof(MypageBannerEntity), "bannerEntityList", 3);
		// The login bonus card's grid holds its seven stamp cells, each with its parts under one object that SetNoData hides.
		Transform stamps = Loaded<LoginBonusDirection> ("Prefabs/Entity/Direction/LoginBonusDirection").grid.transform;
		for (int i = 0; i < 7; i++) {
			Transform cell = stamps.Find ("LoginStampEntity" + i);
			cell.GetComponent<LoginStampEntity> ();
			List<Transform> parts = new List<Transform> ();
			foreach (Transform part in cell) parts.Add (part);
			Transform inner = cell.Find ("Cell");
			foreach (Transform part in parts) part.parent = inner;
		}
		Player.RegisterList (typeof(EquipEntity), "mEquipButtonList", 3);
		// The sell tray's grid holds its sixteen slots.
		Transform tray = Loaded<UnitSellAction> (PanelPath (Define.SCENE_UNIT, "sell")).sellEntity.grid.transform;
		for (int i = 0; i < 16; i++) tray.Find ("slot" + i);
		Player.RegisterList (typeof(ShopTopAction), "diaList", 3);
		// The shop's row placeholders are named after the shop ids they show.
		List<GameObject> dias = Loaded<ShopTopAction> (PanelPath (Define.SCENE_SHOP, "top")).diaList;
		for (int i = 0; i < dias.Count; i++) dias[i].name = (i + 1).ToString ();
		Player.RegisterList (typeof(GachaDirection), "gacha_circles", 4);
		Player.RegisterList (typeof(GachaDirection), "gacha_rares", 4);
		// The rare-coin screens' trade buttons and item places are named after the units and items they offer.
		Player.RegisterList (typeof(GachaRarecoincharaAction), "tradeButtonList", 5);
		Player.RegisterList (typeof(ItemTradeListEntity), "itemTradeObjList", 3);
		string[] units = { "3", "7", "11", "15", "20" }, items = { "1", "3", "5" };
		List<UIButton> trades = Loaded<GachaRarecoincharaAction> (PanelPath (Define.SCENE_GACHA, "rarecoinchara")).tradeButtonList;
		for (int i = 0; i < units.Length; i++) trades[i].name = units[i];
		List<GameObject> places = Loaded<GachaRarecoinitemAction> (PanelPath (Define.SCENE_GACHA, "rarecoinitem")).itemTradeListEntity.itemTradeObjList;
		for (int i = 0; i < items.Length; i++) places[i].name = items[i];
		Player.RegisterList (typeof(DeckEntity), "partyEntityList", 5);
		Player.RegisterList (typeof(PartyEntity), "charaIconObjList", 5);
		Player.RegisterList (typeof(ItemNumListEntity), "itemNumList", 19);
		Player.RegisterList (typeof(MangaEntity), "comicList", 4);
		Player.RegisterList (typeof(ChangeHelpEntity), "mHelpIconObjList", 3);
		// The map's stage buttons and my page's status panel are found by name; the present count sits on its badge.
		Loaded<QuestAreaAction> (PanelPath (Define.SCENE_QUEST, "area")).stageButtons.name = "StageButtons";
		MypageStatusEntity status = Loaded<MypageTopAction> (PanelPath (Define.SCENE_MYPAGE, "top")).mypageStatusEntity;
		status.name = "MypageStatusEntity(prefab)";
		status.presentNumLabel.transform.parent = status.presentNumObj.transform;
		// A pet slot's parts sit under onObj, hidden with it when the slot is empty; the helper slots and the
		// other players' scroll view each sit under their own tab's group.
		foreach (PetIconEntity pet in new[] { Loaded<QuestEditAction> (PanelPath (Define.SCENE_QUEST, "edit")).deckEntity.petIconEntity,
				Loaded<OnlineEditAction> (PanelPath (Define.SCENE_ONLINE, "edit")).deckEntity.petIconEntity })
			foreach (Component part in new Component[] { pet.lvLabel, pet.atkLabel, pet.lifeLabel, pet.skillLabel, pet.charaBGSprite, pet.attrIconSprite, pet.chara2DSprite }) part.transform.parent = pet.onObj.transform;
		ChangeHelpEntity help = Loaded<ChangeHelpEntity> ("changeHelpPrefab");
		foreach (GameObject slot in help.mHelpIconObjList) slot.transform.parent = help.GroupHelp.transform;
		help.grid.transform.parent = help.scrollView.transform;
		help.scrollView.transform.parent = help.GroupOther.transform;
	}

	// A screen scene: the UI root with the panel parent, the footer where it shows, and the action
	// that builds the panel.
	static void Screen (Type loaded, Type footer = null)
	{
		Player.Blank ("UI Root", typeof(UIRoot)).transform.Find ("MainPanel");
		if (footer != null) Player.Blank ("Footer Root", footer);
		Player.Blank (loaded.Name, loaded);
	}

	// A battle scene: its action and model sit in the scene itself, beside the direction panel and
	// the effect pool.
	static void Battle (params Type[] action)
	{
		Player.Blank ("UI Root", typeof(UIRoot));
		Player.Blank ("DirectionPanel");
		Player.Blank ("BattleCamera", typeof(AutoFocusCamera));
		Player.Blank ("EffectPoolManager", typeof(EffectPoolManager));
		Player.Blank (action[0].Name, action);
	}

	// The panel prefab that SceneManager loads for these parts.
	static void Panel (string scene, string parts, params Type[] components)
	{
		Player.RegisterPrefab (PanelPath (scene, parts), components);
	}

	// The component of a loaded prefab, whose placeholders the table then names or nests. The inspector
	// lists it holds must be registered before, as they are filled when it loads.
	static T Loaded<T> (string path) where T : Component
	{
		return ((GameObject)Resources.Load (path)).GetComponent<T> ();
	}

	static string PanelPath (string scene, string parts)
	{
		return Define.SCENE_PREFAB_PATH + scene + "/" + CultureInfo.InvariantCulture.TextInfo.ToTitleCase (parts) + "Panel";
	}
}
