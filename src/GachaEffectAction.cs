/*
 * Plays gacha result effects one at a time from DataManager.gacha_result_list, whose head is the
 * entry on screen. Start returns to the gacha top when the list is empty; otherwise it starts a
 * 0.5 fade, hides the footer and shows the head. OnClickScreen, reached from the ok button or from
 * Escape once isEnd is set, removes the head and then either starts the next effect or restores
 * the footer and goes back to the previous scene.
 */
using UnityEngine;

public class GachaEffectAction : RootAction {
	private GachaModel mModel;

	public GameObject gachaDirection;
	private GameObject directionObj;

	void Start () {
		this.mModel = this.GetComponent<GachaModel>();

		if( NHSingletonMonoBehaviour<DataManager>.Instance.gacha_result_list.Count == 0 ) {
			NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene( Define.SCENE_GACHA , "top" , "" , false );
			return;
		}

		NHSingletonMonoBehaviour<SceneManager>.Instance.fadeOutDirection.FadeOut( 0.5f );
		this.StartEffect();
		NHSingletonMonoBehaviour<SceneManager>.Instance.SetFooterActive( false );
	}

	void Update() {
		if( Input.GetKeyDown( KeyCode.Escape ) ) {
			if( this.directionObj.GetComponent<GachaDirection>().isEnd ) {
				this.OnClickScreen();
			}
		}
	}

	private void OnClickScreen() {
		if( !this.directionObj.GetComponent<GachaDirection>().isEnd ) {
			return;
		}
		NHSingletonMonoBehaviour<DataManager>.Instance.gacha_result_list.RemoveAt( 0 );
		// DestroyImmediate makes directionObj compare equal to null at once, so the guard in
		// StartEffect lets the next effect be created.
		DestroyImmediate( this.directionObj );

		if( NHSingletonMonoBehaviour<DataManager>.Instance.gacha_result_list.Count == 0 ) {
			NHSingletonMonoBehaviour<SceneManager>.Instance.SetFooterActive( true );
			NHSingletonMonoBehaviour<SceneManager>.Instance.PrevScene();
			return;
		}
		
		this.StartEffect();
	}

	private void StartEffect() {
		if( this.directionObj != null ) {
			return;
		}

		this.directionObj = this.CreateGameObject( this.gachaDirection , this.gameObject );
		this.AddPositionZ( this.directionObj, -10f, true );
		GachaDirection gachaAction = this.directionObj.GetComponent<GachaDirection>();
		gachaAction.okButton.onClickListener += delegate( GameObject obj ) {
			this.OnClickScreen();
		};

		gachaAction.Init( NHSingletonMonoBehaviour<DataManager>.Instance.gacha_result_list[ 0 ] );

		ComicUtil.CheckGetReward( NHSingletonMonoBehaviour<DataManager>.Instance.gacha_result_list );
	}
}
