/*
 * Reads server JSON that MiniJSON turns into dictionaries, and pulls typed values out of them.
 * GetDictJSON returns only the object stored under the result data key. The value getters share
 * one presence check and return a fixed default when a key is absent or null. GetDictList builds
 * one T from each object in a JSON array.
 */
using UnityEngine;
using System.Collections.Generic;

public static class JSONParser
{
	public static Dictionary<string, object> GetDictJSON(string json)
	{
		Dictionary<string, object> settingInfoDict = MiniJSON.Json.Deserialize( json ) as Dictionary<string, object>;
		
		if (settingInfoDict != null)
		{
			return GetDictValObject (settingInfoDict, Define.RESULT_KEY_DATA) as Dictionary<string, object>;
		}
		return null;
	}
	
	public static List<T> GetDictList<T>(Dictionary<string, object> listDic, string key)
	{
		// JSONの        {"Account":[{"e_money":"0"}],"Users":[{.....
		// を Key="Account"の場合、こちらで
		//        {"e_money":"0"},{"user_name":"player!!"},{"user_level":"1",......},{{.......
		// とする

		List<T> list = new List<T>();
		
		if ( ! listDic.ContainsKey(key) )
		{
			return list;
		}

		// A boolean in place of the array, such as false, gives an empty list.
		if(listDic[key].GetType() == typeof(bool))
		{
			return list;
		}

		foreach ( Dictionary<string, object> j in listDic[key] as List<object>)
		{			
			// Each element is cast to a dictionary and passed to Generic.Construct.
			T instanceGen = Generic.Construct<T, Dictionary<string, object> >( j );
			list.Add ( instanceGen ) ;
		}
		return list;
	}
	
	private static bool CheckDict(Dictionary<string, object> val, string key)
	{
		// A null dictionary is logged and reported as lacking the key, so each getter returns its
		// default.
		if (val == null)
		{
			Debug.LogError("CheckDict Val Null!!");
			return false;
		}
		
		if (val.ContainsKey(key) && val[key] != null)
		{
			return true;
		}
		return false;
	}
	
	public static int GetDictValInt(Dictionary<string, object> val, string key)
	{
		if (CheckDict(val, key))
		{
			// Values are parsed from their string form, so the number 12 and the string "12" both
			// give 12. Non-numeric text makes int.Parse throw.
			return int.Parse(val[key].ToString());
		}
		return -1;
	}
	
    public static ulong GetDictValUlong(Dictionary<string, object> val, string key)
	{
		if (CheckDict(val, key))
		{
			return ulong.Parse(val[key].ToString());
		}
        return (ulong)0;
	}

    public static float GetDictValFloat(Dictionary<string, object> val, string key)
    {
        if (CheckDict(val, key))
        {
            return float.Parse(val[key].ToString());
        }
        return -1;
    }
	
	public static string GetDictValString(Dictionary<string, object> val, string key)
	{
		if (CheckDict(val, key))
		{
			return val[key].ToString();
		}
		return null;
	}

	public static object GetDictValObject(Dictionary<string, object> val, string key)
	{
		if (CheckDict(val, key))
		{
			return val[key];
		}
		return null;
	}

	public static Dictionary<string, object> GetDictValDic(Dictionary<string, object> val, string key)
	{
		if (CheckDict(val, key))
		{
			return val[key] as Dictionary<string, object>;
		}
		return null;
	}
}
