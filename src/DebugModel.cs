/*
 * An empty NHGameObject subclass whose constructor and Init do nothing.
 */
using NorveRio;

public class DebugModel : NHGameObject
{
	public DebugModel ()
	{

	}

	public void Init ()
	{
	}
}
