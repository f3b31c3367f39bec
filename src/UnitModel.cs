using System.Collections.Generic;
using NorveRio;
using UnityEngine;

/// <summary>
/// Unit用ModelClass; the owned units, pets and accessories of loginDto, and the master rows the unit screens read.
/// </summary>
public class UnitModel : NHGameObject
{
	private TUser tUser;
	private List<PChara> pCharaList;
	private List<PPet> pPetList;

	public UnitModel ()
	{
	}

	/// <summary>
	/// Call this after login data changes; the lists are copied from it only here.
	/// </summary>
	public void UpdateDto ()
	{
		tUser = DataManager.Instance.GetTUser ();
		pCharaList = DataManager.Instance.GetPCharaList ();
		pPetList = DataManager.Instance.GetPPetList ();
	}

	public TUser GetTUser ()
	{
		return tUser;
	}

	public List<PChara> GetUnitPCharaList ()
	{
		return pCharaList;
	}

	public PChara GetSearchUnitPChara (ulong tCharaId)
	{
		return pCharaList.Find (x => x.id == tCharaId);
	}

	public PChara GetSearchUnitPCharaForMChara (int mCharaId)
	{
		return pCharaList.Find (x => x.m_chara_id == mCharaId);
	}

	/// <summary>
	/// A new PChara of the owned unit, or null when the id is not owned.
	/// </summary>
	public PChara GetUnitPChara (ulong tCharaId)
	{
		TChara tChara = DataManager.Instance.GetTChara (tCharaId);
		return tChara == null ? null : new PChara (tChara);
	}

	public List<PAccessories> GetEquipAccessories (ulong tCharaId)
	{
		return DataManager.Instance.GetTAccessoriesList (tCharaId).ConvertAll (x => new PAccessories (x));
	}

	public List<PPet> GetPPetList ()
	{
		return pPetList;
	}

	public PPet GetPPet (ulong id)
	{
		return pPetList.Find (x => x.id == id);
	}

	/// <summary>
	/// The materials of an evolution, each with the number it needs and the number held.
	/// </summary>
	public List<PItem> GetPItemByMRecipientGroup (int group)
	{
		return DataManager.Instance.GetMRecipientList (group).ConvertAll (x => new PItem (x.m_item_id, x.req_num));
	}

	/// <summary>
	/// The evolution panel for this unit; a unit with no evolution gets a popup instead.
	/// </summary>
	public GameObject GetEvolParts (PChara pChara)
	{
		//進化パネルはmPowerUpCharaIdのキャラを表示する
		DataManager.Instance.mPowerUpCharaId = pChara.id;
		if (pChara.isEvol) {
			return CreateGameObject (Define.SCENE_PREFAB_PATH + Define.SCENE_UNIT + "/EvolPanel", gameObject);
		}
		CommonPopupEntity popupEntity = GetComponent<RootAction> ().CreatePopUp (1, gameObject, Define.POPUP_MES_CHARA_EVOL_TITLE, Define.DIALOG_ERR_10008_NO_EVOL_CHARA);
		popupEntity.yesButton.onClickListener += (obj) => {
			SoundManager.Instance.PlaySE (SoundDefine.SE_ENTER);
			popupEntity.Hide ();
		};
		popupEntity.Show ();
		return popupEntity.gameObject;
	}

	#region マスターデータ

	public MChara GetMChara (int id)
	{
		return DataManager.Instance.GetMChara (id);
	}

	public MCharaAwake GetMCharaAwake (int mRareId, int awake)
	{
		return DataManager.Instance.GetMCharaAwake (mRareId, awake);
	}

	public List<MCharaStatus> GetMCharaStatusList ()
	{
		return DataManager.Instance.GetMCharaStatusList ();
	}

	public MEvolution GetMEvolution (int mCharaId)
	{
		return DataManager.Instance.GetMEvolution (mCharaId);
	}

	public MRare GetMRare (int id)
	{
		return DataManager.Instance.GetMRare (id);
	}

	#endregion
}
