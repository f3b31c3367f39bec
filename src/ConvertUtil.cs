using System;
using System.Text;

/// <summary>
/// 変換関連Unity非依存のユーティリティ文字列処理時にはおそらく使われる
/// </summary>
public static class ConvertUtil
{
	/// <summary>
	/// 文字列をBase64でエンコードしたものを返す
	/// </summary>
	/// <returns>The base64.</returns>
	/// <param name="s">S.</param>
	public static string ToBase64( string s )
	{
    	// UTF-8 is used on both sides so ToBase64 and FromBase64 round-trip any string; null
    	// throws.
    	byte[] bytes =  System.Text.Encoding.UTF8.GetBytes(s);
		return Convert.ToBase64String( bytes );
	}
	
	/// <summary>
	/// 文字列をBase64でデコードしたものを返す
	/// </summary>
	/// <returns>そのままの文字列</returns>
	/// <param name="s">S.</param>
	public static string FromBase64( string s )
	{
		// Input that is not valid Base64 throws FormatException.
		byte[] bytes =  Convert.FromBase64String( s );
		return Encoding.UTF8.GetString( bytes );  
	}
}
