/*
 * Base for gauge widgets whose subclasses rely on Awake having built the balloon before their
 * Start runs. Awake caches the user record, creates the balloon window from a prefab in a hidden
 * state, and adds a trigger collider plus a button to the widget. Clicking toggles the balloon,
 * and opening it starts a coroutine that hides it again after three seconds.
 */
using NorveRio;
using UnityEngine;
using System.Collections;

public class AbsGageEntity : NHGameObject
{
	protected GameObject lessWindowObj;
	protected LessWindow lessWindow;

	protected TUser tUser;

	void Awake() {
		tUser = DataManager.Instance.GetTUser();

		lessWindowObj = CreateGameObject("Prefabs/Entity/Param/LessWindow", gameObject);
		SetPosition( lessWindowObj, -150, -34, 0);
		lessWindow = lessWindowObj.GetComponent<LessWindow>();
		
		//メッセージバルーンのActiveを切る
		lessWindowObj.SetActive(false);
		
		BoxCollider2D boxCollider = gameObject.AddComponent<BoxCollider2D>();
		boxCollider.isTrigger = true;
		boxCollider.size = new Vector2(105, 38);
		
		boxCollider.center = new Vector2(-2, -24);

		// addButton
		UIButton uiButton = gameObject.AddComponent<UIButton>();
		uiButton.onClickListener += (obj) => {
			ChangeSpineView();
		};
	}
	
	void Update () {

	}
	
	/// <summary>
	/// メッセージバルーンの表示切り替え
	/// </summary>
	public void ChangeSpineView() {
		if (lessWindowObj.activeInHierarchy  == true) {
			lessWindowObj.SetActive(false);
			// Stopping by name works only because the coroutine was started with the same string
			// name.
			StopCoroutine("CloseSpineAfter3Sec");
		} else {
			lessWindowObj.SetActive(true);
			StartCoroutine("CloseSpineAfter3Sec");
		}
	}
	
	/// <returns>The spine after3 sec.</returns>
	private IEnumerator CloseSpineAfter3Sec() {
		yield return new WaitForSeconds(3f);
		lessWindowObj.SetActive(false);
	}
}
