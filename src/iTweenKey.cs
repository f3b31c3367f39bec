/// <summary>
/// iTween の引数名
/// </summary>
public static class iTweenKey
{
	public const string X = "x";
	public const string Y = "y";
	public const string Z = "z";
	public const string A = "alpha";
	/// <summary>
	/// iTween takes either time, the tween's length in seconds, or speed, from which it derives the
	/// length by the distance.
	/// </summary>
	public const string TIME = "time";
	public const string SPEED = "speed";
	public const string EASE_TYPE = "easetype";
	public const string IS_LOCAL = "islocal";
	public const string ON_COMPLETE = "oncomplete";
	public const string ON_COMPLETE_TARGET = "oncompletetarget";
	public const string IGNORE_TIMESCALE = "ignoretimescale";
}
