/// <summary>
/// プレゼントの種類(Define.PRESENT_KIND_* と同じ値)
/// </summary>
public static class Item
{
	/// <summary>
	/// Casting a Define.PRESENT_KIND_* number to kind gives the member of the same name.
	/// </summary>
	public enum kind { CHARA = Define.PRESENT_KIND_CHARA, PET = Define.PRESENT_KIND_PET, DIA = Define.PRESENT_KIND_DIA, ITEM = Define.PRESENT_KIND_ITEM, MONEY = Define.PRESENT_KIND_MONEY }
}
