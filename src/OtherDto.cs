using System.Collections.Generic;

/// <summary>
/// The matched opponent, kept from MatchingSuccessDto for the online battle.
/// </summary>
public class OtherDto
{
	public TUser otherTUser;
	public List<TChara> otherTCharaList;
	public TPet otherTPet;

	public OtherDto(MatchingSuccessDto dto)
	{
		otherTUser = dto.otherTUser;
		otherTCharaList = dto.otherTCharaList;
		otherTPet = dto.otherTPet;
	}
}
