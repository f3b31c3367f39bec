/*
 * Sends an HTTP request with Unity's WWW and reports the result to a callback from a background
 * thread. Execute stores the URL, timeout and callback, adds the parameters as form fields, and
 * calls Request. Request starts the WWW, then starts a thread that polls it. When the request
 * finishes, or the timeout disposes it, the thread calls RequestCoroutine, which picks the
 * timeout, success or failure callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace WWWKit
{
	public class WWWThreadClient
	{
		private Thread mThread;

		private WWWCallback	mCallback;

		private string mUrl;

		private WWW 		mWww;
		private WWWForm		mForm;

		private Dictionary<string, string> mHeaders;

		private float		mTimeout;

		public Dictionary<string, string> Headers
		{
			set { mHeaders = value; }
			get	{ return mHeaders; }
		}

		public float Timeout
		{
			set { mTimeout = value; }
			get	{ return mTimeout; }
		}

		private bool mDisposed;

		public WWWThreadClient()
		{
			mHeaders = new  Dictionary<string, string>();
			mForm = new WWWForm();
			// A zero or negative timeout turns off the timeout check.
			mTimeout = -1;
			mDisposed = false;
		}

		public void AddHeader(string headerName, string value)
		{
			mHeaders.Add( headerName, value );
		}

		public void AddData(string fieldName, string value)
		{
			mForm.AddField(fieldName, value);
		}

		//This function adds binary to the WWWForm as a new section.
		public void AddBinaryData(string fieldName, byte[] contents)
		{
			mForm.AddBinaryData(fieldName, contents);
		}

		//This function adds binary to the WWWForm as a new section.
		//You can specify the file name to report to the server.
		public void AddBinaryData(string fieldName, byte[] contents, string fileName)
		{
			mForm.AddBinaryData(fieldName, contents, fileName);
		}

		//This function adds binary to the WWWForm as a new section.
		//You can specify the file name and MIME type to report to the server.
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			mForm.AddBinaryData(fieldName, contents, fileName, mimeType);
		}

		public void Request()
		{
			Debug.Log("Request");
			// Without form fields a null body is passed, which WWW sends as a GET.
			if(mForm.data.Length > 0)
			{
				foreach(DictionaryEntry entry in mForm.headers)
				{
					// The indexer lets form headers such as Content-Type replace same-named
					// entries, where AddHeader's Add would throw on a duplicate.
					mHeaders[Convert.ToString(entry.Key)] = Convert.ToString(entry.Value);
				}

				mWww = new WWW(mUrl, mForm.data, mHeaders);
			}
			else
			{
				mWww = new WWW(mUrl, null, mHeaders);
			}
			mThread = new Thread(new ThreadStart(CheckTimeout));
			mThread.Start();
		}

		public void Dispose()
		{
			if(mWww != null && mDisposed == false)
			{
				mWww.Dispose();
				mDisposed = true;
			}
		}

		private void RequestCoroutine()
		{
			// Only Dispose sets mDisposed, so this branch covers both the timeout and an outside
			// Dispose call.
			if(mDisposed == true)
			{
				if(mCallback!= null)
				{
					mCallback.OnTimeout("Timed out");
				}
			}
			else if(string.IsNullOrEmpty(mWww.error) == true)
			{
				if(mCallback!= null)
				{
					mCallback.OnSuccess(mWww.text);
				}
			}
			else
			{
				if(mCallback!= null)
				{
					mCallback.OnFaild(mWww.error);
				}
			}
		}

		private void CheckTimeout()
		{
			float checkTime = 0f;
			float startTime = 0f;
			// At a 30 fps target each poll sleeps 33 ms; with no target it sleeps one sixtieth of
			// a second.
			float frameTime = Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 60f;

			while( false == mDisposed && false == mWww.isDone )
			{
				// Time is counted in sleep steps rather than by the clock. startTime stays 0, so a
				// 5 s timeout at 60 fps disposes after about 300 polls.
				if( mTimeout > 0 && checkTime - startTime >= mTimeout )
				{
					Dispose();
					break;
				}

				Thread.Sleep( (int)(frameTime * 1000f) );
				checkTime += frameTime;
			}

			Thread.Sleep( (int)(frameTime * 1000f) );
			RequestCoroutine();
		}

		public void Execute( string url, float timeout, Dictionary<string, string> paramDic, WWWCallback callback )
		{
			Debug.Log("Execute");
			mUrl = url;
			Timeout = timeout;
			mCallback = callback;
			if( paramDic != null )
				foreach( KeyValuePair<string, string> data in paramDic )
			{
				AddData( data.Key, data.Value );
			}
			Request();
		}
	}
}
