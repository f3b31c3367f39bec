// Stand-in for the AndroidRotationLock native plugin: no OS setting to read, auto-rotation counts as allowed.
public class AndroidRotationLockUtil
{
	public static bool AllowAutorotation()
	{
		return true;
	}
}
