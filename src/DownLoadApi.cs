/*
 * Downloads raw bytes from a URL with the .Android.unity3d suffix added and reports OK, FAILED or
 * TIMEOUT to endRequestListener. It never touches DataManager.isLoading or the loading screen, and
 * it reuses one WWWClient per GameObject.
 */
using UnityEngine;
using System;

public class DownLoadApi : MonoBehaviour,WWWKit.WWWDLCallback
{
	string TAG = "DownLoadApi";

	public delegate void EndRequestListener(string status);
	public event EndRequestListener endRequestListener;
	string url = string.Empty;
	int time_out = 60;

	[NonSerialized]
	public byte[] bytes = new byte[0];

	void WWWKit.WWWDLCallback.OnSuccess (byte[] bytes){
		if(bytes==null){
			SendListener("FAILED");
			return;
		}
		this.bytes = bytes;
		SendListener("OK");
	}
	void WWWKit.WWWDLCallback.OnFaild (string result){
		SendListener("FAILED");
   	}
	void WWWKit.WWWDLCallback.OnTimeout (string result){
		SendListener("TIMEOUT");
	}

	private void SendListener(String status){
		if (endRequestListener != null) {
			endRequestListener(status);
		}
	}

	public void Request(string url){
		// Cleared first, so a failed or timed-out download leaves an empty array rather than the
		// previous file.
		bytes = new byte[0];
		
		WWWKit.WWWClient client = gameObject.GetComponent<WWWKit.WWWClient>();
		if (client == null) {
			client = gameObject.AddComponent<WWWKit.WWWClient>();
		}
		// Only the parameter is changed; the url field stays empty.
		url += ".Android.unity3d";
		client.ExecuteDL(url,time_out,this);

	}
}
