using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace WWWKit
{
	/// <summary>
	/// Main-thread sibling of WWWThreadClient: sends one WWW request from a coroutine with the device
	/// headers, so the callback runs on the main thread.
	/// </summary>
	public class WWWClient : MonoBehaviour
	{
		private WWWForm mForm = new WWWForm();

		public void AddData(string fieldName, string value)
		{
			mForm.AddField(fieldName, value);
		}

		public void Execute( string url, float timeout, Dictionary<string, string> paramDic, WWWCallback callback )
		{
			if( paramDic != null )
				foreach( KeyValuePair<string, string> data in paramDic )
			{
				AddData( data.Key, data.Value );
			}
			// Each Api adds a new client per request, so this one removes itself after the callback.
			StartCoroutine( Request( url, timeout, www => callback.OnSuccess( www.text ), callback.OnFaild, callback.OnTimeout, true ) );
		}

		public void ExecuteDL( string url, float timeout, WWWDLCallback callback )
		{
			// DownLoadApi reuses this client for its next download, so it stays.
			StartCoroutine( Request( url, timeout, www => callback.OnSuccess( www.bytes ), callback.OnFaild, callback.OnTimeout, false ) );
		}

		private IEnumerator Request( string url, float timeout, Action<WWW> onSuccess, Action<string> onFaild, Action<string> onTimeout, bool remove )
		{
			Dictionary<string, string> headers = new Dictionary<string, string>();
			headers[Define.HEADER_KEY_T_TERMINAL_ID] = PlayerPrefsUtil.LoadString( Define.PREFS_KEY_TERMINAL_ID );
			headers[Define.HEADER_KEY_TERMINAL_TYPE] = "Android";
			headers[Define.HEADER_KEY_APP_VER] = Define.APP_VERSION_NO;
			headers[Define.HEADER_KEY_OS_VERSION] = SystemInfo.operatingSystem;
			headers[Define.HEADER_KEY_DEVICEMODEL] = SystemInfo.deviceModel;

			// As in WWWThreadClient, form headers are merged only when there is body data; without
			// fields WWW sends a GET.
			byte[] data = mForm.data;
			if( data.Length > 0 )
				foreach( DictionaryEntry entry in mForm.headers )
			{
				headers[Convert.ToString(entry.Key)] = Convert.ToString(entry.Value);
			}
			WWW www = new WWW( url, data.Length > 0 ? data : null, headers );

			// A timeout of zero or less means no limit.
			float startTime = Time.realtimeSinceStartup;
			while( false == www.isDone && ( timeout <= 0 || Time.realtimeSinceStartup - startTime < timeout ) )
			{
				yield return null;
			}

			if( false == www.isDone )
			{
				www.Dispose();
				onTimeout( "Timed out" );
			}
			else if( string.IsNullOrEmpty( www.error ) )
			{
				onSuccess( www );
			}
			else
			{
				onFaild( www.error );
			}
			if( remove )
			{
				Destroy( this );
			}
		}
	}
}
