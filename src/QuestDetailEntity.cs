/*
 * Fills a quest detail panel from a PQuest: stage background and title art, difficulty, area, AP
 * cost and clear marker. It then spawns and scales a pet Spine model under spineField.
 */
using UnityEngine;

public class QuestDetailEntity : NorveRio.NHGameObject
{
	public UI2DSprite stageBG2DSprite;
	public UI2DSprite stageName2DSprite;
	
	public UILabel diffTypeLabel;
	public UILabel areaNameLabel;
	
	public UILabel apVLabel;
	
	public GameObject boss2DSprite;
	public GameObject clear2DSprite;
	
	public GameObject spineField;
	public GameObject petSpineEntityPrefab;
	
	// 2D画像をセットする
	public void Init (PQuest pQuest)
	{
		string assetNum = string.Empty;
		MStage mStage = DataManager.Instance.GetMStage (pQuest.m_stage_id);
		// Stages of kind 4 always use the "_1" art, and others pick art by difficulty: stage 12 on
		// diff_type 2 loads "bg_12_2".
		if (mStage.kind == 4) {
			assetNum = "bg_" + pQuest.m_stage_id.ToString () + "_1";
		} else {
			assetNum = "bg_" + pQuest.m_stage_id.ToString () + "_" + pQuest.diff_type.ToString ();
		}
		
		stageBG2DSprite.sprite2D = ResourcesLoader.Load2DSprite (assetNum, "select_bg", stageBG2DSprite.width, stageBG2DSprite.height);
		// The title art uses the same asset name but takes its group from localization.
		stageName2DSprite.sprite2D = ResourcesLoader.Load2DSprite (assetNum, Localization.Get ("title"), stageName2DSprite.width, stageName2DSprite.height);
		
		//難易度をセットする
		switch (pQuest.diff_type) {
		case 1:
			diffTypeLabel.text = "Easy";
			break;
		case 2:
			diffTypeLabel.text = "Normal";
			break;
		case 3:
			diffTypeLabel.text = "Hard";
			break;
		}
		
		//エリアをセットする
		if (pQuest.area_num > 0) {
			areaNameLabel.text = Define.STR_QUEST_AREA_NAME + pQuest.area_num;
		} else {
			areaNameLabel.text = string.Empty;
		}
		
		//必要ApをセットするUI
		apVLabel.text = pQuest.use_ap.ToString ();
		
		//クリア済み表示をセットする
		if (pQuest.clear_count > 0) {
			clear2DSprite.SetActive (true);
		} else {
			clear2DSprite.SetActive (false);
		}
		
		// ペットの表示
		MPet mPet = DataManager.Instance.GetMPet (pQuest.m_pet_id);
		GameObject go = CreateGameObject (petSpineEntityPrefab, spineField);
		go.layer = 0; //再生中にレイヤーを4にしてしまう不具合を修正
		PetSpineEntity petSpineEntity = (PetSpineEntity)go.GetComponent (typeof (PetSpineEntity));
		
		// The model name zero-pads the MPet prefab number, so prefab 5 gives "enemy_0005", and
		// base_size sets the model scale.
		string modelName = "enemy_" + mPet.prefab.ToString ("D4");
		float scale = mPet.base_size;
		petSpineEntity.CreateSpineGameObject (modelName, scale, "1_normal", Define.MOTIONS [0]);
		
		SetScale (go, -1, 1, 1);
	}
}
