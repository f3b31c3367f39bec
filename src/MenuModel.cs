/*
 * Holds target user and character references and looks up PItem 19 through DataManager.
 */
using NorveRio;

public class MenuModel : NHGameObject
{
	public TUser tTargetUser;
	public TChara tTargetChara;
	
	public MenuModel ()
	{
	}
	
	// Use this for initialization
	public void Init ()
	{
	}

	public PItem GetTicketPItem () {

		PItem pitem = DataManager.Instance.GetPItem(19);
		return pitem;
	}
}
