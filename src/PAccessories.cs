/// <summary>
/// Runtime accessory built from a player-owned TAccessories and its master row; value is the
/// ability at the accessory's level.
/// </summary>
public class PAccessories
{
	public ulong id;
	public int mAccessoriesId;
	public string name;
	public int kind;
	public int mRareId;
	public int level;
	public float value;
	public int reqAttr;
	public ulong equipTCharaId;
	public int equipMCharaId;		// 装着先キャラのマスタID(未装着は0)

	public PAccessories(TAccessories tAccessories)
	{
		MAccessories mAccessories = DataManager.Instance.GetMAccessories(tAccessories.m_accessories_id);

		id = tAccessories.id;
		mAccessoriesId = mAccessories.id;
		name = mAccessories.name;
		kind = mAccessories.kind;
		mRareId = mAccessories.m_rare_id;
		reqAttr = mAccessories.req_attr;
		level = tAccessories.level;
		// Level MAX_ACCE_LEVEL takes max_value; other levels interpolate over the steps below it,
		// as the character stats do.
		if (level >= Define.MAX_ACCE_LEVEL)
			value = mAccessories.max_value;
		else
			value = mAccessories.value + (mAccessories.max_value - mAccessories.value) / (Define.MAX_ACCE_LEVEL - 1) * (level - 1);

		equipTCharaId = tAccessories.equip_t_chara_id;
		TChara tChara = DataManager.Instance.GetTChara(equipTCharaId);
		equipMCharaId = tChara == null ? 0 : tChara.m_chara_id;
	}
}
