namespace WWWKit
{
	/// <summary>
	/// Result of one WWWClient or WWWThreadClient request. OnFaild gets the WWW error and OnTimeout a
	/// fixed message.
	/// </summary>
	public interface WWWCallback
	{
		void OnSuccess(string result);
		void OnFaild(string result);
		void OnTimeout(string result);
	}
}
