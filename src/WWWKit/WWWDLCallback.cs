namespace WWWKit
{
	/// <summary>
	/// Result of one WWWClient.ExecuteDL download; OnSuccess gets the raw bytes.
	/// </summary>
	public interface WWWDLCallback
	{
		void OnSuccess(byte[] bytes);
		void OnFaild(string result);
		void OnTimeout(string result);
	}
}
