using NorveRio;

/// <summary>
/// UnitParty用ModelClass; the decks are read by the DeckEntity of the action.
/// </summary>
public class UnitPartyModel : NHGameObject
{
	public UnitPartyModel ()
	{
	}

	public void Init ()
	{
	}
}
