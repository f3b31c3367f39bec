/*
 * Helpers for scene objects that create GameObjects and start animations on them. There are three
 * ways to create an object: from a prefab, from a resource path (loaded at once or across frames
 * in a coroutine), or as a new empty object. All three end the same way: when a parent is given,
 * the object is attached through NHTransform.SetParent, then placed at the parent's local origin
 * with unit scale. The move and scale helpers pack their arguments into a Hashtable for iTween.
 * The alpha, scale and rotation helpers first destroy any tweener of the same kind on the target,
 * then add a fresh NGUI tweener and play it forward.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace NorveRio {
	public class NHGameObject : NHTransform{

		public NHGameObject () {}

		//　指定したPrefabからゲームオブジェクト作成
		protected GameObject CreateGameObject(GameObject prefab, GameObject parentObj){
			GameObject obj = GameObject.Instantiate(prefab) as GameObject;
			// Instantiate gives the copy a "(Clone)" suffix; restoring the prefab's name lets
			// FindChildTransform find it by that name.
			obj.name = prefab.name;
			
			if(parentObj != null){
				SetParent(obj, parentObj);
				// SetParent keeps the prefab's own local position and scale, so these two calls
				// then override them. The child ends at the parent's origin with scale 1.
				SetPosition(obj, 0, 0, 0, true);
				SetScale(obj, 1, 1, 1);
			}
			return obj;
		}

		//　指定したリソースパスからゲームオブジェクト作成
		protected GameObject CreateGameObject(string path, GameObject parentObj){
			StopWatch.ShowTimerLog("prefab(" + path + ") Load Start");
			// Resources.Load takes a path relative to a Resources folder. The "as" cast yields
			// null both when nothing is found and when the asset is not a GameObject.
			GameObject prefab = Resources.Load(path) as GameObject;
			StopWatch.ShowTimerLog("prefab Load End");

			if(prefab == null){
				Debug.LogError("CreateGameObject unable path " + path);
				// Callers must check for null, because a bad path only logs an error.
				return null;
			}
			
			StopWatch.ShowTimerLog("prefab Instantiate");
			GameObject obj = GameObject.Instantiate(prefab) as GameObject;
			StopWatch.ShowTimerLog("prefab Instantiate OK");

			obj.name = prefab.name;
			
			if(parentObj != null){
				SetParent(obj, parentObj);
				SetPosition(obj, 0, 0, 0, true);
				SetScale(obj, 1, 1, 1);
			}
			
			if(obj == null){
				Debug.LogError("Err!! null!! " + path);
			}
			StopWatch.ShowTimerLog("CreateGameObject End");
			return obj;
		}

		//　ゲームオブジェクトをつくる
		protected GameObject CreateNewGameObject(GameObject parentObj){
			// The new object starts at the scene root with a default transform. It keeps the name
			// "new" unless the caller renames it.
			GameObject obj = new GameObject();
			obj.name = "new";
			if(parentObj != null){
				SetParent(obj, parentObj);
				SetPosition(obj, 0, 0, 0, true);
				SetScale (obj, 1, 1, 1);
			}
			return obj;
		}

		//　ゲームオブジェクトを生成　IEnumerator
		protected IEnumerator CreateGameObjectIEnumerator(string path, GameObject parentObj, Action<string> callback){
			// Must be driven by StartCoroutine. The extra yields spread the load, instantiate and
			// setup over separate frames. The created object is not handed back: callback only
			// receives string.Empty, and only on success.
			yield return null;
			StopWatch.ShowTimerLog("IEnumerator prefab(" + path + ") Load Start");
			ResourceRequest r = Resources.LoadAsync(path, typeof(GameObject));
			
			yield return null;
			// Polls the async request once per frame until the asset is ready.
			while (!r.isDone) {
				yield return null;
			}
			GameObject prefab = r.asset as GameObject;
			StopWatch.ShowTimerLog("IEnumerator prefab Load End");
			
			yield return null;
			if(prefab == null){
				Debug.LogError("IEnumerator CreateGameObject unable path " + path);
				// On a missing or non-GameObject asset the coroutine ends here, so callback is
				// never invoked.
				yield break;
			}

			StopWatch.ShowTimerLog("IEnumerator prefab Instantiate");
			GameObject obj = GameObject.Instantiate(prefab) as GameObject;
			StopWatch.ShowTimerLog("IEnumerator prefab Instantiate OK");
			
			yield return null;
			obj.name = prefab.name;
			
			if(parentObj != null){
				SetParent(obj, parentObj);
				SetPosition(obj, 0, 0, 0, true);
				SetScale(obj, 1, 1, 1);
			}
			
			if(obj == null){
				Debug.LogError("Err!! null!! " + path);
			}
			StopWatch.ShowTimerLog("CreateGameObject End");
			if (callback != null) {
				callback(string.Empty);
			}
		}

		//　Timescale関係なくスリープ！
		protected IEnumerator WaitForSecondsIgnoreTimeScale(float pauseTime) {
			// Uses real time, so the wait still ends while Time.timeScale is 0. For example,
			// pauseTime 0.5 at real time 10.0 finishes on the first frame at or after 10.5. A zero
			// or negative pauseTime ends without waiting a frame.
			float pauseFinishTime = Time.realtimeSinceStartup + pauseTime;
			while (Time.realtimeSinceStartup < pauseFinishTime) {
				yield return 0;
			}
		}
		
		//　GameObjectをMoveする
		protected void SetMoveTo(GameObject obj, float x,float y, float time, iTween.EaseType type){
			// Moves to absolute local x and y; no z is passed to iTween.
			Hashtable ht = new Hashtable();
			ht.Add( iTweenKey.X, x );
			ht.Add( iTweenKey.Y, y );
			ht.Add( iTweenKey.EASE_TYPE, type );
			ht.Add( iTweenKey.TIME, time );
			ht.Add( iTweenKey.IS_LOCAL, true );
			iTween.MoveTo(obj, ht);
		}
		
		//　GameObjetをAddMoveする
		protected void AddMoveTo(GameObject obj, float x,float y, float time, iTween.EaseType type = iTween.EaseType.linear){
			Hashtable ht = new Hashtable();
			// The target is fixed at call time from the current local position. At (100, 50), with
			// x = 20 and y = -10, the target is (120, 40). If an earlier tween is still running,
			// the offset is taken from the mid-tween position.
			ht.Add( iTweenKey.X, obj.transform.localPosition.x + x );
			ht.Add( iTweenKey.Y, obj.transform.localPosition.y + y );
			ht.Add( iTweenKey.EASE_TYPE, type );
			ht.Add( iTweenKey.TIME, time );
			ht.Add( iTweenKey.IS_LOCAL, true );
			iTween.MoveTo(obj, ht);
		}
		
		//　GameObjetをAddMoveする　Timescale関係なく
		protected void AddMoveToIgnoreTimeScale(GameObject obj, float x,float y, float time, iTween.EaseType type){
			Hashtable ht = new Hashtable();
			ht.Add( iTweenKey.X, obj.transform.localPosition.x + x );
			ht.Add( iTweenKey.Y, obj.transform.localPosition.y + y );
			ht.Add( iTweenKey.EASE_TYPE, type );
			ht.Add( iTweenKey.TIME, time );
			ht.Add( iTweenKey.IS_LOCAL, true );
			// With this flag the move still runs while Time.timeScale is 0.
			ht.Add( iTweenKey.IGNORE_TIMESCALE, true );
			iTween.MoveTo(obj, ht);
		}

		//　GameObjectをTweenトランスフォームする
		protected void SetScaleTo(GameObject obj, float x,float y, float z, float time, iTween.EaseType type){
			Hashtable ht = new Hashtable();
			// These are absolute scale targets on all three axes, not multipliers.
			ht.Add( iTweenKey.X, x );
			ht.Add( iTweenKey.Y, y );
			ht.Add( iTweenKey.Z, z );
			ht.Add( iTweenKey.EASE_TYPE, type );
			ht.Add( iTweenKey.TIME, time );
			iTween.ScaleTo(obj, ht);
		}

		//　GameObjectをTweenトランスフォームする　Timescale関係なく
		protected void SetScaleToIgnoreTimeScale(GameObject obj, float x,float y, float z, float time, iTween.EaseType type){
			Hashtable ht = new Hashtable();
			ht.Add( iTweenKey.X, x );
			ht.Add( iTweenKey.Y, y );
			ht.Add( iTweenKey.Z, z );
			ht.Add( iTweenKey.EASE_TYPE, type );
			ht.Add( iTweenKey.TIME, time );
			ht.Add( iTweenKey.IGNORE_TIMESCALE, true );
			iTween.ScaleTo(obj, ht);
		}

		// アルファをいじる
		protected void SetAlphaTween(UISprite ui, float from, float to, float time, UITweener.Style style = UITweener.Style.Once){
			
			// Removes the previous TweenAlpha so two tweeners don't drive the same alpha. Destroy
			// takes effect at the end of the frame, and only the first such component found is
			// removed.
			Component c = ui.GetComponent<TweenAlpha>();
			UnityEngine.Object.Destroy (c);
			
			TweenAlpha tween = ui.gameObject.AddComponent<TweenAlpha>();
			tween.from = from;
			tween.to = to;
			tween.duration = time;
			tween.style = style;
			// Plays from "from" to "to" over the duration; with Style.Once it stops at "to".
			tween.PlayForward();
		}
		
		protected void SetAlphaTween(UILabel ui, float from, float to, float time, UITweener.Style style = UITweener.Style.Once){
			
			Component c = ui.GetComponent<TweenAlpha>();
			UnityEngine.Object.Destroy (c);
			TweenAlpha tween = ui.gameObject.AddComponent<TweenAlpha>();
			tween.from = from;
			tween.to = to;
			tween.duration = time;
			tween.style = style;
			tween.PlayForward();
		}

		/// <summary>
		/// Same steps as the UISprite and UILabel overloads, for any widget.
		/// </summary>
		protected void SetAlphaTween(UIWidget ui, float from, float to, float time, UITweener.Style style = UITweener.Style.Once){
			
			Component c = ui.GetComponent<TweenAlpha>();
			UnityEngine.Object.Destroy (c);

			TweenAlpha tween = ui.gameObject.AddComponent<TweenAlpha>();
			tween.from = from;
			tween.to = to;
			tween.duration = time;
			tween.style = style;
			tween.PlayForward();
		}

		// スケールを変更する
		protected void SetScaleTween(GameObject ui, Vector3 from, Vector3 to, float time, UITweener.Style style = UITweener.Style.Once){
			
			Component c = ui.GetComponent<TweenScale>();
			UnityEngine.Object.Destroy (c);
			
			// This overload adds the tweener straight to the GameObject instead of going through a
			// widget.
			TweenScale tween = ui.AddComponent<TweenScale>();
			tween.from = from;
			tween.to = to;
			tween.duration = time;
			tween.style = style;
			tween.PlayForward();
		}

		// スケールを変更する
		protected void SetScaleTween(UISprite ui, Vector3 from, Vector3 to, float time, UITweener.Style style = UITweener.Style.Once){
			
			Component c = ui.GetComponent<TweenScale>();
			UnityEngine.Object.Destroy (c);
			
			TweenScale tween = ui.gameObject.AddComponent<TweenScale>();
			tween.from = from;
			tween.to = to;
			tween.duration = time;
			tween.style = style;
			tween.PlayForward();
		}
		
		// スケールを変更する
		protected void SetScaleTween(UI2DSprite ui, Vector3 from, Vector3 to, float time, UITweener.Style style = UITweener.Style.Once){
			
			Component c = ui.GetComponent<TweenScale>();
			UnityEngine.Object.Destroy (c);
			
			TweenScale tween = ui.gameObject.AddComponent<TweenScale>();
			tween.from = from;
			tween.to = to;
			tween.duration = time;
			tween.style = style;
			tween.PlayForward();
		}

		// スケールを変更する
		protected void SetScaleTween(UILabel ui, Vector3 from, Vector3 to, float time, UITweener.Style style = UITweener.Style.Once){
			
			Component c = ui.GetComponent<TweenScale>();
			UnityEngine.Object.Destroy (c);
			TweenScale tween = ui.gameObject.AddComponent<TweenScale>();
			tween.from = from;
			tween.to = to;
			tween.duration = time;
			tween.style = style;
			tween.PlayForward();
		}

		protected void SetRotateTween(UISprite ui, Vector3 from, Vector3 to, float time, UITweener.Style style = UITweener.Style.Once){
			
			Component c = ui.GetComponent<TweenRotation>();
			UnityEngine.Object.Destroy (c);
			
			TweenRotation tween = ui.gameObject.AddComponent<TweenRotation>();
			// from and to are Euler angles in degrees.
			tween.from = from;
			tween.to = to;
			tween.duration = time;
			tween.style = style;
			tween.PlayForward();
		}
		
		protected void SetRotateTween(GameObject ui, Vector3 from, Vector3 to, float time, UITweener.Style style = UITweener.Style.Once){
			
			Component c = ui.GetComponent<TweenRotation>();
			UnityEngine.Object.Destroy (c);
			
			TweenRotation tween = ui.AddComponent<TweenRotation>();
			tween.from = from;
			tween.to = to;
			tween.duration = time;
			tween.style = style;
			tween.PlayForward();
		}
	}
}
