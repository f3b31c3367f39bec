/*
 * Scene controller that gets RootAction's Awake setup, then starts SceneManager initialization.
 */
using UnityEngine;
using NorveRio;

public class LoadedAction : RootAction
{

	void Start ()
	{
		//　SceneManagerは初期化待ち状態で終わっているので、初期化実行関数を呼ぶ
		SceneManager.Instance.Init ();
	}
}
