/*
 * Lazily finds the scene's T on first access and caches it; if none exists, it logs an error and
 * returns null.
 */
using UnityEngine;
using NorveRio;

public class NHSingletonMonoBehaviour<T> : NHGameObject where T : NHGameObject {
	private static T instance;
	
	public static T Instance{
		get {
			if (instance == null) {
				// シーンからTのインスタンスを探す
				instance = (T)FindObjectOfType (typeof( T ));
				
				if (instance == null) {
					Debug.LogError (typeof( T ) + "is nothing");
				}
			}
			return instance;
		}
	}
}
