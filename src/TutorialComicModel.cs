using NorveRio;

/// <summary>
/// TutorialComic用ModelClass; the pages are driven by the MangaEntity of the action.
/// </summary>
public class TutorialComicModel : NHGameObject
{
	public TutorialComicModel ()
	{
	}

	// Use this for initialization
	public void Init ()
	{
	}
}
