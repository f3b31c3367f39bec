/*
 * Fills the info panel with the given text, or a default message when infoFlg is false, then
 * spawns a Spine character under spineField.
 */
using UnityEngine;

using NHCore;
using NorveRio;
using NHMagic;
using NetworkDefine;


public class MypageInfoEntity : NHGameObject {
	public UISprite npcTextSprite;
	public UIButton infoButton;
	public UILabel infoTextLabel;

	public GameObject spineField;
	public GameObject charaSpineEntityPrefab;

	public void SetInfoData(bool infoFlg, string text)
	{
		if(infoFlg)
		{
			npcTextSprite.gameObject.SetActive(false);
			infoButton.enabled = true;
			
			infoTextLabel.text = text;
		}
		else
		{
			npcTextSprite.gameObject.SetActive(false);
			infoButton.enabled = false;
			
			infoTextLabel.text = Define.STR_DEFAULT_INFO;
		}


		MChara mChara = NHSingletonMonoBehaviour<DataManager>.Instance.GetMChara(19);
		GameObject charaSpineParts = CreateGameObject(charaSpineEntityPrefab, spineField);
		// Layer 0 is Unity's Default layer.
		charaSpineParts.layer = 0;

		CharaSpineEntity charaSpineEntity = charaSpineParts.GetComponent<CharaSpineEntity>();

		// The prefab number is padded to four digits, so 7 gives "chara_0007".
		string sName = "chara_" + mChara.prefab.ToString("D4");

		charaSpineEntity.CreateSpineGameObject (sName, 0.45f, "1_normal", Define.MOTIONS [0]);
	}

}
