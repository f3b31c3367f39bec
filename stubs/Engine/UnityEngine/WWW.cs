// Stand-in for the Unity engine (UnityEngine): WWW and WWWForm as real HTTP through HttpClient.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		readonly List<string[]> fields = new List<string[]>();
		readonly List<object[]> files = new List<object[]>();
		readonly string boundary = Guid.NewGuid().ToString("N");

		public void AddField(string fieldName, string value) { fields.Add(new[] { fieldName, value }); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
		{
			files.Add(new object[] { fieldName, contents, fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream" });
		}

		public Hashtable headers
		{
			get
			{
				Hashtable h = new Hashtable();
				h["Content-Type"] = files.Count == 0 ? "application/x-www-form-urlencoded" : "multipart/form-data; boundary=\"" + boundary + "\"";
				return h;
			}
		}

		// Fields alone are url-encoded; with binary data the whole form is multipart.
		public byte[] data
		{
			get
			{
				if (files.Count == 0)
				{
					List<string> pairs = fields.ConvertAll(f => Uri.EscapeDataString(f[0]) + "=" + Uri.EscapeDataString(f[1] ?? ""));
					return Encoding.UTF8.GetBytes(string.Join("&", pairs));
				}
				MemoryStream s = new MemoryStream();
				Action<string> write = t => { byte[] b = Encoding.UTF8.GetBytes(t); s.Write(b, 0, b.Length); };
				foreach (string[] f in fields)
					write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f[0] + "\"\r\n\r\n" + f[1] + "\r\n");
				foreach (object[] f in files)
				{
					write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f[0] + "\"; filename=\"" + f[2] + "\"\r\nContent-Type: " + f[3] + "\r\n\r\n");
					byte[] contents = (byte[])f[1];
					s.Write(contents, 0, contents.Length);
					write("\r\n");
				}
				write("--" + boundary + "--\r\n");
				return s.ToArray();
			}
		}
	}

	// The request starts at construction; isDone, text, bytes and error may be read from any thread.
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		volatile bool mDone;
		volatile byte[] mBytes = new byte[0];
		volatile string mError;

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null) request.Content = new ByteArrayContent(postData);
			if (headers != null)
				foreach (KeyValuePair<string, string> e in headers)
					if (!request.Headers.TryAddWithoutValidation(e.Key, e.Value) && request.Content != null)
						request.Content.Headers.TryAddWithoutValidation(e.Key, e.Value);
			client.SendAsync(request, cancel.Token).ContinueWith(async t =>
			{
				try
				{
					HttpResponseMessage response = t.Result;
					mBytes = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode) mError = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
				catch (Exception ex)
				{
					mError = (ex.InnerException ?? ex).Message;
				}
				mDone = true;
			});
		}

		public bool isDone { get { return mDone; } }
		public string error { get { return mError; } }
		public byte[] bytes { get { return mBytes; } }
		/// <summary>
		/// Always decodes as UTF-8, while Unity's text follows the charset of the response and
		/// falls back to UTF-8 only when none is given.
		/// </summary>
		public string text { get { return Encoding.UTF8.GetString(mBytes); } }

		public void Dispose() { cancel.Cancel(); }
	}
}
