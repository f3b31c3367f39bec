/*
 * Maps numeric API error codes to entries holding a title, a detail text and a method string, all
 * built once in the static constructor, mostly from Define strings. GetError is the only way to
 * reach the table. It looks the code up and uses the entry for CODE when the code is unknown, so
 * it always returns an entry and never null. Each code has one entry instance that every call
 * hands out. Because the fields are public and writable, a change made through one returned object
 * is seen by every later caller asking for that code.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row of the error table; the constructor is private, so the set of codes and their entries is
/// fixed when the type is first initialized.
/// </summary>
public class ApiErrorCode
{
	/// <summary>
	/// Shared title text copied into every entry except 900005. Reassigning it after initialization
	/// does not change entries already built, since each entry keeps its own reference to the old
	/// string.
	/// </summary>
	public static string TITLE;
	/// <summary>
	/// Holds the same Define detail text as the entry for CODE; the table itself never reads this
	/// field.
	/// </summary>
	public static string MESSAGE;

	public const int TIMEOUT = 900000;
	/// <summary>
	/// Fallback code: GetError substitutes it for any code that has no entry in the table.
	/// </summary>
	public const int CODE    = 900001;

	/// <summary>
	/// code repeats the dictionary key; method is one of "CLOSE", "GOTOP", "GOSTORE" or
	/// "GOONLINEEDIT" in the entries built below.
	/// </summary>
	public int    code;
	public string title;
	public string detail;
	public string method;

	/// <summary>
	/// readonly only fixes the reference after the static constructor; the dictionary contents
	/// themselves stay changeable from inside this class.
	/// </summary>
	private static readonly Dictionary<int,ApiErrorCode> sErrorDic;

	private ApiErrorCode(int code, string title, string detail, string method)
	{
		this.code   = code;
		this.title  = title;
		this.detail = detail;
		this.method = method;

	}

	/// <summary>
	/// Runs once, before the first use of any static member. The two assignments must come first
	/// because every entry below reads TITLE; moved after, those entries would get a null title.
	/// Dictionary.Add throws on a duplicate key, so a repeated code here makes type initialization
	/// fail, and every later use of ApiErrorCode throws TypeInitializationException.
	/// </summary>
	static ApiErrorCode()
	{
		TITLE   = Define.API_ERROR_TITLE;
		MESSAGE = Define.API_ERROR_DETAIL_900001;

		sErrorDic = new Dictionary<int, ApiErrorCode>();
		// Insertion order has no effect on lookup; what matters is that no key appears twice.
		sErrorDic.Add(TIMEOUT,    new ApiErrorCode(TIMEOUT,    TITLE, Define.API_ERROR_DETAIL_900000, "CLOSE"));
		sErrorDic.Add(CODE,       new ApiErrorCode(CODE,       TITLE, Define.API_ERROR_DETAIL_900001, "GOTOP"));
		sErrorDic.Add(900002,     new ApiErrorCode(900002,     TITLE, Define.API_ERROR_DETAIL_900002, "GOTOP"));
		// 900003 is the only entry whose method is "GOSTORE".
		sErrorDic.Add(900003,     new ApiErrorCode(900003,     TITLE, Define.API_ERROR_DETAIL_900003, "GOSTORE"));
		sErrorDic.Add(900004,     new ApiErrorCode(900004,     TITLE, Define.API_ERROR_DETAIL_900004, "GOTOP"));
		sErrorDic.Add(900006,     new ApiErrorCode(900006,     TITLE, Define.API_ERROR_DETAIL_900006, "GOTOP"));
		sErrorDic.Add(900007,     new ApiErrorCode(900007,     TITLE, Define.API_ERROR_DETAIL_900007, "GOTOP"));
		sErrorDic.Add(900008,     new ApiErrorCode(900008,     TITLE, Define.API_ERROR_DETAIL_900008, "GOTOP"));
		sErrorDic.Add(101001,     new ApiErrorCode(101001,     TITLE, Define.API_ERROR_DETAIL_101001, "CLOSE"));
		sErrorDic.Add(101002,     new ApiErrorCode(101002,     TITLE, Define.API_ERROR_DETAIL_101002, "CLOSE"));
		sErrorDic.Add(101003,     new ApiErrorCode(101003,     TITLE, Define.API_ERROR_DETAIL_101003, "CLOSE"));
		sErrorDic.Add(101004,     new ApiErrorCode(101004,     TITLE, Define.API_ERROR_DETAIL_101004, "CLOSE"));
		sErrorDic.Add(101005,     new ApiErrorCode(101005,     TITLE, Define.API_ERROR_DETAIL_101005, "CLOSE"));
		sErrorDic.Add(101006,     new ApiErrorCode(101006,     TITLE, Define.API_ERROR_DETAIL_101006, "CLOSE"));
		sErrorDic.Add(110001,     new ApiErrorCode(110001,     TITLE, Define.API_ERROR_DETAIL_110001, "CLOSE"));
		sErrorDic.Add(110002,     new ApiErrorCode(110002,     TITLE, Define.API_ERROR_DETAIL_110002, "CLOSE"));
		sErrorDic.Add(110003,     new ApiErrorCode(110003,     TITLE, Define.API_ERROR_DETAIL_110003, "CLOSE"));
		sErrorDic.Add(110004,     new ApiErrorCode(110004,     TITLE, Define.API_ERROR_DETAIL_110004, "CLOSE"));
		sErrorDic.Add(110005,     new ApiErrorCode(110005,     TITLE, Define.API_ERROR_DETAIL_110005, "CLOSE"));
		sErrorDic.Add(110006,     new ApiErrorCode(110006,     TITLE, Define.API_ERROR_DETAIL_110006, "CLOSE"));
		sErrorDic.Add(110007,     new ApiErrorCode(110007,     TITLE, Define.API_ERROR_DETAIL_110007, "CLOSE"));
		sErrorDic.Add(110008,     new ApiErrorCode(110008,     TITLE, Define.API_ERROR_DETAIL_110008, "CLOSE"));
		sErrorDic.Add(110009,     new ApiErrorCode(110009,     TITLE, Define.API_ERROR_DETAIL_110009, "CLOSE"));
		sErrorDic.Add(110010,     new ApiErrorCode(110010,     TITLE, Define.API_ERROR_DETAIL_110010, "CLOSE"));
		sErrorDic.Add(110011,     new ApiErrorCode(110011,     TITLE, Define.API_ERROR_DETAIL_110011, "CLOSE"));
		sErrorDic.Add(110012,     new ApiErrorCode(110012,     TITLE, Define.API_ERROR_DETAIL_110012, "CLOSE"));
		sErrorDic.Add(110013,     new ApiErrorCode(110013,     TITLE, Define.API_ERROR_DETAIL_110013, "CLOSE"));
		sErrorDic.Add(110014,     new ApiErrorCode(110014,     TITLE, Define.API_ERROR_DETAIL_110014, "CLOSE"));
		// 110015 has no entry, and neither do 110020 or 110021 below, so GetError(110015) returns
		// the CODE entry instead.
		sErrorDic.Add(110016,     new ApiErrorCode(110016,     TITLE, Define.API_ERROR_DETAIL_110016, "CLOSE"));
		sErrorDic.Add(110017,     new ApiErrorCode(110017,     TITLE, Define.API_ERROR_DETAIL_110017, "CLOSE"));
		sErrorDic.Add(110018,     new ApiErrorCode(110018,     TITLE, Define.API_ERROR_DETAIL_110018, "CLOSE"));
		sErrorDic.Add(110019,     new ApiErrorCode(110019,     TITLE, Define.API_ERROR_DETAIL_110019, "CLOSE"));
		sErrorDic.Add(110022,     new ApiErrorCode(110022,     TITLE, Define.API_ERROR_DETAIL_110022, "CLOSE"));
		sErrorDic.Add(110023,     new ApiErrorCode(110023,     TITLE, Define.API_ERROR_DETAIL_110023, "CLOSE"));
		sErrorDic.Add(110024,     new ApiErrorCode(110024,     TITLE, Define.API_ERROR_DETAIL_110024, "CLOSE"));
		sErrorDic.Add(110025,     new ApiErrorCode(110025,     TITLE, Define.API_ERROR_DETAIL_110025, "CLOSE"));
		sErrorDic.Add(110026,     new ApiErrorCode(110026,     TITLE, Define.API_ERROR_DETAIL_110026, "CLOSE"));
		sErrorDic.Add(102001,     new ApiErrorCode(102001,     TITLE, Define.API_ERROR_DETAIL_102001, "CLOSE"));
		sErrorDic.Add(102002,     new ApiErrorCode(102002,     TITLE, Define.API_ERROR_DETAIL_102002, "CLOSE"));
		sErrorDic.Add(107001,     new ApiErrorCode(107001,     TITLE, Define.API_ERROR_DETAIL_107001, "CLOSE"));
		sErrorDic.Add(107002,     new ApiErrorCode(107002,     TITLE, Define.API_ERROR_DETAIL_107002, "CLOSE"));
		sErrorDic.Add(107003,     new ApiErrorCode(107003,     TITLE, Define.API_ERROR_DETAIL_107003, "CLOSE"));
		sErrorDic.Add(107004,     new ApiErrorCode(107004,     TITLE, Define.API_ERROR_DETAIL_107004, "CLOSE"));
		sErrorDic.Add(107005,     new ApiErrorCode(107005,     TITLE, Define.API_ERROR_DETAIL_107005, "CLOSE"));
		sErrorDic.Add(107006,     new ApiErrorCode(107006,     TITLE, Define.API_ERROR_DETAIL_107006, "CLOSE"));
		sErrorDic.Add(107007,     new ApiErrorCode(107007,     TITLE, Define.API_ERROR_DETAIL_107007, "CLOSE"));
		sErrorDic.Add(107008,     new ApiErrorCode(107008,     TITLE, Define.API_ERROR_DETAIL_107008, "CLOSE"));
		sErrorDic.Add(114001,     new ApiErrorCode(114001,     TITLE, Define.API_ERROR_DETAIL_114001, "CLOSE"));
		// 114002 to 114004 are the only entries whose method is "GOONLINEEDIT".
		sErrorDic.Add(114002,     new ApiErrorCode(114002,     TITLE, Define.API_ERROR_DETAIL_114002, "GOONLINEEDIT"));
		sErrorDic.Add(114003,     new ApiErrorCode(114003,     TITLE, Define.API_ERROR_DETAIL_114003, "GOONLINEEDIT"));
		sErrorDic.Add(114004,     new ApiErrorCode(114004,     TITLE, Define.API_ERROR_DETAIL_114004, "GOONLINEEDIT"));
		sErrorDic.Add(114005,     new ApiErrorCode(114005,     TITLE, Define.API_ERROR_DETAIL_114005, "CLOSE"));
		sErrorDic.Add(114006,     new ApiErrorCode(114006,     TITLE, Define.API_ERROR_DETAIL_114006, "CLOSE"));
		sErrorDic.Add(114007,     new ApiErrorCode(114007,     TITLE, Define.API_ERROR_DETAIL_114007, "CLOSE"));
		sErrorDic.Add(109001,     new ApiErrorCode(109001,     TITLE, Define.API_ERROR_DETAIL_109001, "CLOSE"));
		sErrorDic.Add(109002,     new ApiErrorCode(109002,     TITLE, Define.API_ERROR_DETAIL_109002, "CLOSE"));
		sErrorDic.Add(109003,     new ApiErrorCode(109003,     TITLE, Define.API_ERROR_DETAIL_109003, "CLOSE"));
		sErrorDic.Add(109004,     new ApiErrorCode(109004,     TITLE, Define.API_ERROR_DETAIL_109004, "CLOSE"));
		sErrorDic.Add(109005,     new ApiErrorCode(109005,     TITLE, Define.API_ERROR_DETAIL_109005, "GOTOP"));
		sErrorDic.Add(109006,     new ApiErrorCode(109006,     TITLE, Define.API_ERROR_DETAIL_109006, "CLOSE"));
		sErrorDic.Add(109007,     new ApiErrorCode(109007,     TITLE, Define.API_ERROR_DETAIL_109007, "GOTOP"));
		sErrorDic.Add(109008,     new ApiErrorCode(109008,     TITLE, Define.API_ERROR_DETAIL_109008, "CLOSE"));
		sErrorDic.Add(109009,     new ApiErrorCode(109009,     TITLE, Define.API_ERROR_DETAIL_109009, "CLOSE"));
		sErrorDic.Add(109010,     new ApiErrorCode(109010,     TITLE, Define.API_ERROR_DETAIL_109010, "CLOSE"));
		sErrorDic.Add(109011,     new ApiErrorCode(109011,     TITLE, Define.API_ERROR_DETAIL_109011, "CLOSE"));
		sErrorDic.Add(109012,     new ApiErrorCode(109012,     TITLE, Define.API_ERROR_DETAIL_109012, "CLOSE"));
		sErrorDic.Add(111001,     new ApiErrorCode(111001,     TITLE, Define.API_ERROR_DETAIL_111001, "GOTOP"));
		sErrorDic.Add(111002,     new ApiErrorCode(111002,     TITLE, Define.API_ERROR_DETAIL_111002, "CLOSE"));
		sErrorDic.Add(111003,     new ApiErrorCode(111003,     TITLE, Define.API_ERROR_DETAIL_111003, "CLOSE"));
		sErrorDic.Add(111004,     new ApiErrorCode(111004,     TITLE, Define.API_ERROR_DETAIL_111004, "CLOSE"));
		sErrorDic.Add(111005,     new ApiErrorCode(111005,     TITLE, Define.API_ERROR_DETAIL_111005, "CLOSE"));
		sErrorDic.Add(113001,     new ApiErrorCode(113001,     TITLE, Define.API_ERROR_DETAIL_113001, "CLOSE"));
		sErrorDic.Add(113002,     new ApiErrorCode(113002,     TITLE, Define.API_ERROR_DETAIL_113002, "CLOSE"));
		sErrorDic.Add(113003,     new ApiErrorCode(113003,     TITLE, Define.API_ERROR_DETAIL_113003, "CLOSE"));
		sErrorDic.Add(113004,     new ApiErrorCode(113004,     TITLE, Define.API_ERROR_DETAIL_113004, "CLOSE"));
		sErrorDic.Add(113005,     new ApiErrorCode(113005,     TITLE, Define.API_ERROR_DETAIL_113005, "CLOSE"));
		sErrorDic.Add(113006,     new ApiErrorCode(113006,     TITLE, Define.API_ERROR_DETAIL_113006, "CLOSE"));
		sErrorDic.Add(113007,     new ApiErrorCode(113007,     TITLE, Define.API_ERROR_DETAIL_113007, "CLOSE"));
		sErrorDic.Add(113008,     new ApiErrorCode(113008,     TITLE, Define.API_ERROR_DETAIL_113008, "CLOSE"));
		sErrorDic.Add(113009,     new ApiErrorCode(113009,     TITLE, Define.API_ERROR_DETAIL_113009, "CLOSE"));
		sErrorDic.Add(113010,     new ApiErrorCode(113010,     TITLE, Define.API_ERROR_DETAIL_113010, "CLOSE"));
		sErrorDic.Add(113011,     new ApiErrorCode(113011,     TITLE, Define.API_ERROR_DETAIL_113011, "CLOSE"));
		sErrorDic.Add(116001,     new ApiErrorCode(116001,     TITLE, Define.API_ERROR_DETAIL_116001, "CLOSE"));
		// The only entry whose title is string.Empty instead of TITLE; being added last makes no
		// difference to lookups.
		sErrorDic.Add(900005,     new ApiErrorCode(900005,     string.Empty, Define.API_ERROR_DETAIL_900005, "GOTOP"));
	}

	/// <summary>
	/// エラーコードを受け取る
	/// </summary>
	public static ApiErrorCode GetError(int code)
	{
		// Example: GetError(110001) finds its key and returns that entry with method "CLOSE".
		// GetError(42) misses, so code becomes 900001 and the entry with method "GOTOP" is
		// returned.
		if (!sErrorDic.ContainsKey(code))
		{
			code = CODE;
		}
		// This index cannot miss, because CODE itself is always in the table; the result is the
		// shared entry, not a copy.
		return sErrorDic[code];
	}

}
