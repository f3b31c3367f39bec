// Stand-in for the Photon client library (ExitGames.Client.Photon): Hashtable and the peer's server clock (the local clock here).
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get { object value; TryGetValue(key, out value); return value; }
			set { base[key] = value; }
		}
	}

	public class PhotonPeer
	{
		public int ServerTimeInMilliSeconds { get { return Environment.TickCount; } }
	}
}
