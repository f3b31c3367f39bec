/*
 * Describes one downloadable content file and tracks whether it needs fetching again. The local
 * path is the file name under Application.persistentDataPath, and the last saved version sits in
 * player preferences under a fixed prefix plus the name. A caller checks IsChangeVersion,
 * downloads on true, then calls SaveVer so the next check passes.
 */
using UnityEngine;
using System.Collections.Generic;

public class MDownloadContents {
	public int id;				// コンテンツID
	public string detail;		// 説明
	public string content;		// エンジンバージョン
	public string url;			// URL
	public string name;			// ファイル名
	public string type;			// タイプ
	public int priority;		// 優先度	1:最優先	4:後でDLでも
	public int ver;				// ダウンロードバージョン


	/// <summary>
	/// Joined with name to form the per-file preferences key, e.g. name a.bin gives contents_a.bin.
	/// </summary>
	const string PREFS_KEY_DL_CONTENTS = "contents_";		// DLしたコンテンツを保存

	public MDownloadContents() { }
	public MDownloadContents(int id, string detail, string content, string url, string name, string type, int priority, int ver) {
		this.id = id;
		this.detail = detail;
		this.content = content;
		this.url = url;
		this.name = name;
		this.type = type;
		this.priority = priority;
		this.ver = ver;
	}

	public MDownloadContents(string json) {
		Dictionary<string, object> jsonDic = JSONParser.GetDictJSON(json);
		SetParam(jsonDic);
	}
	public MDownloadContents(Dictionary<string, object> jsonDic) {
		SetParam(jsonDic);
	}

	private void SetParam(Dictionary<string, object> jsonDic) {
		id = JSONParser.GetDictValInt(jsonDic, "id");
		detail = JSONParser.GetDictValString(jsonDic, "detail");
		content = JSONParser.GetDictValString(jsonDic, "content");
		url = JSONParser.GetDictValString(jsonDic, "url");
		name = JSONParser.GetDictValString(jsonDic, "name");
		type = JSONParser.GetDictValString(jsonDic, "type");
		priority = JSONParser.GetDictValInt(jsonDic, "priority");
		ver = JSONParser.GetDictValInt(jsonDic, "ver");
	}

	public string GetPath() {
		return string.Format("{0}/{1}", Application.persistentDataPath, name);
	}

	public void SaveVer() {
		PlayerPrefsUtil.SaveInt(PREFS_KEY_DL_CONTENTS+name, ver);
	}

	/// <summary>
	/// Any difference counts, not only a newer ver, so a lower server version also reports a
	/// change.
	/// </summary>
	public bool IsChangeVersion() {
		if (ver != PlayerPrefsUtil.LoadInt(PREFS_KEY_DL_CONTENTS+name))
			return true;

		return false;
	}
}
