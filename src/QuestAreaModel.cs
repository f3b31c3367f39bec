/*
 * Builds and animates a quest map: the player's leader character with a name label, reward
 * characters and pets carrying treasure objects, and boss pets, each created under spinePanel at a
 * given point object. CreateMyChara sets the shared myChara, userNamelabel and last_quest_id, so
 * it must run before SetMyCharaPosition, SetMyCharaNewPosition and MoveMyChara. Each figure faces
 * a way through an x scale of 1 or −1, taken either from the quest's direction or from the side
 * the target point is on. SetMapPosition keeps the background map at the scroll view's position,
 * and isTryQuestByQuestId checks the player's quest records.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using NorveRio;

public class QuestAreaModel : NHGameObject
{
	public GameObject charaSpineEntityPrefab;
	private GameObject myChara;
	public GameObject petSpineEntityPrefab;
	public GameObject spinePanel;
	public GameObject userNameLabelPrefab;
	private GameObject userNamelabel;
	public GameObject rewardPrefab;
	public UIScrollView scrollView;
	private GameObject m_Map;
	public APEntity apEntity;
	public BPEntity bpEntity;
	private List<GameObject> charaEntityList = new List<GameObject>();
	private List<GameObject> petEntityList = new List<GameObject>();

	/// <summary>
	/// Set from now_m_quest_id in CreateMyChara and read by MoveMyChara to choose between the
	/// quest's own direction and facing toward the point. It is 1 until CreateMyChara runs.
	/// </summary>
	private int last_quest_id = 1;

	public QuestAreaModel()
	{
	}

	public void Init()
	{
		apEntity.SetParam();
		bpEntity.SetParam();
	}

	public void SetMyCharaPosition(GameObject point, PQuest pQuest){
		Vector3 vec3 = point.transform.localPosition;
		// Z is fixed at −15 rather than taken from the point.
		SetPosition(myChara, vec3.x, vec3.y, -15.0f, true);

		// For the player, direction 0 gives x scale −1. The label is a child of myChara, so giving
		// it the same x scale makes the two flips cancel and the text stays unmirrored.
		if (pQuest.direction == 0) {
			SetScale(myChara, -1.0f, 1.0f, 1.0f);
			SetScale(userNamelabel, -1.0f, 1.0f, 1.0f);
		} else {
			SetScale(myChara, 1.0f, 1.0f, 1.0f);
			SetScale(userNamelabel, 1.0f, 1.0f, 1.0f);
		}
	}

	public void SetMyCharaNewPosition(GameObject point){
		Vector3 vec3 = point.transform.localPosition;
		// Moves myChara from where it stands by a fixed 88 in x and −128 in y, in local units.
		AddPositionX(myChara, 88.0f, true);
		AddPositionY(myChara, -128.0f, true);
	}

	public void CreateMyChara(GameObject point, PQuest pQuest, bool isClear){
		// myChara
		TChara tchara = NHSingletonMonoBehaviour<DataManager>.Instance.GetLeaderTChara();
		myChara = CreateGameObject(charaSpineEntityPrefab, spinePanel);
		Vector3 vec3 = point.transform.localPosition;
		SetPosition(myChara, vec3.x, vec3.y, vec3.z, true);

		CharaSpineEntity charaSpineEntity = myChara.GetComponent<CharaSpineEntity>();
		string resid = "chara_" + tchara.m_chara_id.ToString ("D4");
		// The player's art uses a fixed scale of 0.3, the "1_normal" skin and the first entry of
		// Define.MOTIONS. It is then pushed −15 in z, so a point at z 0 ends at −15, the same z
		// SetMyCharaPosition uses.
		charaSpineEntity.CreateSpineGameObject(resid, 0.3f, "1_normal", Define.MOTIONS[0]);
		AddPositionZ(myChara, -15.0f, true);

		// 名前
		userNamelabel = CreateGameObject(userNameLabelPrefab, myChara);
		AddPositionY(userNamelabel, -23.0f, true);
		userNamelabel.GetComponent<UILabel>().text = NHSingletonMonoBehaviour<DataManager>.Instance.GetTUser().name;
		last_quest_id = NHSingletonMonoBehaviour<DataManager>.Instance.now_m_quest_id;

		// On the current quest the quest's direction decides the facing. Elsewhere the x scale is
		// 1 when the character's world x is left of the point and −1 otherwise.
		if (NHSingletonMonoBehaviour<DataManager>.Instance.now_m_quest_id == pQuest.m_quest_id) {
			if (pQuest.direction == 0) {
				SetScale(myChara, -1.0f, 1.0f, 1.0f);
				SetScale(userNamelabel, -1.0f, 1.0f, 1.0f);
			} else {
				SetScale(myChara, 1.0f, 1.0f, 1.0f);
				SetScale(userNamelabel, 1.0f, 1.0f, 1.0f);
			}
		} else {
			// prefabの座標取得
			if(myChara.transform.position.x < point.transform.position.x){
				SetScale(myChara, 1.0f, 1.0f, 1.0f);
				SetScale(userNamelabel, 1.0f, 1.0f, 1.0f);
			}else{
				SetScale(myChara, -1.0f, 1.0f, 1.0f);
				SetScale(userNamelabel, -1.0f, 1.0f, 1.0f);
			}
		}
	}

	public void CreateRewordChara(GameObject point, int m_chara_id, bool isGetReward, PQuest pQuest){
		MChara mchara = NHSingletonMonoBehaviour<DataManager>.Instance.GetMChara(m_chara_id);
		GameObject charaSpineObj = CreateGameObject(charaSpineEntityPrefab, spinePanel);
		Vector3 vec3 = point.transform.localPosition;
		SetPosition(charaSpineObj, vec3.x, vec3.y, vec3.z, true);

		CharaSpineEntity charaSpineEntity = charaSpineObj.GetComponent<CharaSpineEntity>();
		string resid = "chara_" + m_chara_id.ToString ("D4");
		// Reward characters are drawn at 70% of their master base size, so base_size 1.0 gives
		// 0.7.
		float adjustBaseSize = mchara.base_size * 0.7f;
		charaSpineEntity.CreateSpineGameObject(resid, adjustBaseSize, "1_normal", Define.MOTIONS[0]);

		// visible_arrow moves the figure off its point: 1 to (−130, −63), 2 to (130, −63), 3 up
		// 87, 4 down 180. Any other value leaves it on the point.
		switch (pQuest.visible_arrow) {
		case 1:
			AddPositionX(charaSpineObj, -130.0f, true);
			AddPositionY(charaSpineObj, -63.0f, true);
			break;
		case 2:
			AddPositionX(charaSpineObj, 130.0f, true);
			AddPositionY(charaSpineObj, -63.0f, true);
			break;
		case 3:
			AddPositionY(charaSpineObj, 87.0f, true);
			break;
		case 4:
			AddPositionY(charaSpineObj, -180.0f, true);
			break;
		}
		AddPositionZ(charaSpineObj, -5.0f, true);

		// 宝箱オブジェクト作成
		GameObject rewardObj = CreateGameObject(rewardPrefab, charaSpineObj);
		rewardObj.GetComponent<RewardEntity>().SetReward(isGetReward, pQuest.visible_arrow);

		// For the same direction, reward figures take the opposite x scale from the player:
		// direction 0 keeps 1 here.
		if (pQuest.direction == 0) {
			SetScale(charaSpineObj, 1.0f, 1.0f, 1.0f);
			SetScale(rewardObj, 1.0f, 1.0f, 1.0f);
		} else {
			SetScale(charaSpineObj, -1.0f, 1.0f, 1.0f);
			SetScale(rewardObj, -1.0f, 1.0f, 1.0f);
		}
	}

	public void CreateRewordPet(GameObject point, int m_pet_id, bool isGetReward, PQuest pQuest){
		MPet mpet = NHSingletonMonoBehaviour<DataManager>.Instance.GetMPet(m_pet_id);
		GameObject petSpineObj = CreateGameObject(petSpineEntityPrefab, spinePanel);
		Vector3 vec3 = point.transform.localPosition;
		SetPosition(petSpineObj, vec3.x, vec3.y, vec3.z, true);

		PetSpineEntity petSpineEntity = petSpineObj.GetComponent<PetSpineEntity>();
		string resid = "enemy_" + mpet.prefab.ToString ("D4");
		// Pets are scaled by 0.7 twice, about 0.49, so base_size 2.0 gives 0.98. The art id comes
		// from mpet.prefab rather than the pet id.
		float adjustBaseSize = mpet.base_size * 0.7f * 0.7f;
		petSpineEntity.CreateSpineGameObject(resid, adjustBaseSize, "1_normal", Define.MOTIONS[0]);

		switch (pQuest.visible_arrow) {
		case 1:
			AddPositionX(petSpineObj, -130.0f, true);
			AddPositionY(petSpineObj, -63.0f, true);
			break;
		case 2:
			AddPositionX(petSpineObj, 130.0f, true);
			AddPositionY(petSpineObj, -63.0f, true);
			break;
		case 3:
			AddPositionY(petSpineObj, 87.0f, true);
			break;
		case 4:
			AddPositionY(petSpineObj, -180.0f, true);
			break;
		}
		AddPositionZ(petSpineObj, -5.0f, true);

		// 宝箱オブジェクト作成
		GameObject rewardObj =CreateGameObject(rewardPrefab, petSpineObj);
		rewardObj.GetComponent<RewardEntity>().SetReward(isGetReward, pQuest.visible_arrow);
		if (pQuest.direction == 0) {
			SetScale(petSpineObj, 1.0f, 1.0f, 1.0f);
			SetScale(rewardObj, 1.0f, 1.0f, 1.0f);
		} else {
			SetScale(petSpineObj, -1.0f, 1.0f, 1.0f);
			SetScale(rewardObj, -1.0f, 1.0f, 1.0f);
		}
	}

	public void CreateBoss(GameObject point, PQuest pQuest){
		// The boss pet comes from pQuest.visible_id, and its child object is set up through
		// SetBoss instead of a claimed-or-not reward state.
		MPet mpet = NHSingletonMonoBehaviour<DataManager>.Instance.GetMPet(pQuest.visible_id);
		GameObject petSpineObj = CreateGameObject(petSpineEntityPrefab, spinePanel);
		Vector3 vec3 = point.transform.localPosition;
		SetPosition(petSpineObj, vec3.x, vec3.y, vec3.z, true);

		PetSpineEntity petSpineEntity = petSpineObj.GetComponent<PetSpineEntity>();
		string resid = "enemy_" + mpet.prefab.ToString ("D4");
		float adjustBaseSize = mpet.base_size * 0.7f * 0.7f;
		petSpineEntity.CreateSpineGameObject(resid, adjustBaseSize, "1_normal", Define.MOTIONS[0]);

		switch (pQuest.visible_arrow) {
		case 1:
			AddPositionX(petSpineObj, -130.0f, true);
			AddPositionY(petSpineObj, -63.0f, true);
			break;
		case 2:
			AddPositionX(petSpineObj, 130.0f, true);
			AddPositionY(petSpineObj, -63.0f, true);
			break;
		case 3:
			AddPositionY(petSpineObj, 87.0f, true);
			break;
		case 4:
			AddPositionY(petSpineObj, -180.0f, true);
			break;
		}
		AddPositionZ(petSpineObj, -5.0f, true);

		// 宝箱オブジェクト作成
		GameObject rewardObj = CreateGameObject(rewardPrefab, petSpineObj);
		rewardObj.GetComponent<RewardEntity>().SetBoss(pQuest.visible_arrow);
		if (pQuest.direction == 0) {
			SetScale(petSpineObj, 1.0f, 1.0f, 1.0f);
			SetScale(rewardObj, 1.0f, 1.0f, 1.0f);
		} else {
			SetScale(petSpineObj, -1.0f, 1.0f, 1.0f);
			SetScale(rewardObj, -1.0f, 1.0f, 1.0f);
		}
	}

	public void MoveMyChara(GameObject point, PQuest pQuest){
		// Uses the same facing rule as CreateMyChara, but compares the target with last_quest_id
		// instead of now_m_quest_id.
		if (last_quest_id == pQuest.m_quest_id) {
			if (pQuest.direction == 0) {
				SetScale(myChara, -1.0f, 1.0f, 1.0f);
				SetScale(userNamelabel, -1.0f, 1.0f, 1.0f);
			} else {
				SetScale(myChara, 1.0f, 1.0f, 1.0f);
				SetScale(userNamelabel, 1.0f, 1.0f, 1.0f);
			}
		} else {
			if(myChara.transform.position.x < point.transform.position.x){
				SetScale(myChara, 1.0f, 1.0f, 1.0f);
				SetScale(userNamelabel, 1.0f, 1.0f, 1.0f);
			}else{
				SetScale(myChara, -1.0f, 1.0f, 1.0f);
				SetScale(userNamelabel, -1.0f, 1.0f, 1.0f);
			}
		}

		CharaSpineEntity charaSpineEntity = myChara.GetComponent<CharaSpineEntity>();
		// The run loop starts first; then myChara moves in local space to the point's x and y over
		// 0.8 s with linear easing, keeping its own z.
		charaSpineEntity.PlayAnimation("2_run", true);
		Hashtable args = new Hashtable();
		args.Add(iTweenKey.X, point.transform.localPosition.x);
		args.Add(iTweenKey.Y, point.transform.localPosition.y);
		args.Add(iTweenKey.Z, myChara.transform.localPosition.z);
		args.Add(iTweenKey.EASE_TYPE, iTween.EaseType.linear);
		args.Add(iTweenKey.TIME, 0.8f);
		args.Add(iTweenKey.IS_LOCAL, true);

		iTween.MoveTo(myChara, args);
	}

	public void SetMapPosition(){
		// GameObject.Find only runs while m_Map is null, so once the path is found the lookup is
		// cached.
		if (m_Map == null) {
			m_Map = GameObject.Find ("BackgroundPanel/Map");
		}
		// Copying the scroll view's local position onto the map keeps the map aligned with the
		// scrolled content.
		Vector3 vec3 = scrollView.gameObject.transform.localPosition;
		SetPosition(m_Map, vec3.x, vec3.y, vec3.z, true);
	}

	public bool isTryQuestByQuestId(int mQuestId){
		MQuest mQuest = NHSingletonMonoBehaviour<DataManager>.Instance.GetMQuest(mQuestId);
		// The master quest is looked up first, and its id is matched against the player's quest
		// list; a match means the quest has a player record.
		TQuest tQuest = NHSingletonMonoBehaviour<DataManager>.Instance.GetTQuestList().Find(x => x.m_quest_id == mQuest.id);
		return tQuest != null;
	}
}
