/*
 * Sets up one Spine SkeletonAnimation when the scene starts, using a texture, atlas text and
 * skeleton JSON assigned on this component. Start logs each missing reference and stops if any is
 * absent. Otherwise it builds one material, wraps it in an atlas asset and skeleton data asset at
 * the set scale, and adds a SkeletonAnimation with the default skin, motion and loop setting.
 */
using UnityEngine;
using Spine;

public class SpineLoader : MonoBehaviour
{
	public Texture2D tex;			// テクスチャ
	public TextAsset atlasText;		// アトラステキスト
	public TextAsset jsonText;		// JSONテキスト
	public Shader shader;

	public string defaultSkinName = "1_normal";		// デフォルトスキン名
	public string defaultMotionName = "1_wait";		// デフォルトモーション名
	public bool isLoop = true;				// モーションをループさせるか
	/// <summary>
	/// Defaults to 0.45, unlike SpineBuilder's 1.0.
	/// </summary>
	public float scale = 0.45f;
	
	private Material mat;
	private AtlasAsset mAtlasAsset;
	private SkeletonDataAsset mSkeltonDataAsset;
	private SkeletonAnimation mSkeletonAnimation;	// SkeletonAnimationコンポーネント

	// Use this for initialization
	void Start ()
	{
		// 必須設定の確認
		bool isError = false;

		// All three checks run before returning, so every missing reference is logged together,
		// not just the first.
		if(tex == null){
			Debug.LogError("Textureが設定されていません");
			isError = true;
		}

		if(atlasText == null){
			Debug.LogError("atlasTextが設定されていません");
			isError = true;
		}

		if(jsonText == null){
			Debug.LogError("jsonTextが設定されていません");
			isError = true;
		}

		if(isError){
			return;
		}
		
		// Spine用のマテリアルを作る
		mat = new Material(shader);
		mat.mainTexture = tex;
		
		// アトラスをロード
		mAtlasAsset = new AtlasAsset();
		mAtlasAsset.atlasFile = atlasText;
		mAtlasAsset.materials = new Material[1];
		mAtlasAsset.materials[0] = mat;
		
		// SkeletonDataAsset(Spine Unity Inspectorタブで出来る設定項目)の生成
		mSkeltonDataAsset = new SkeletonDataAsset();
		mSkeltonDataAsset.atlasAsset = mAtlasAsset;
		mSkeltonDataAsset.skeletonJSON = jsonText;
		mSkeltonDataAsset.scale = scale;
		
		// SkeletonAnimationをアタッチして初期化を行う
		mSkeletonAnimation = gameObject.AddComponent<SkeletonAnimation>();
		mSkeletonAnimation.skeletonDataAsset = mSkeltonDataAsset;
		mSkeletonAnimation.Reset();
		
		// デフォルトスキンやモーション、ループなどの再生設定
		mSkeletonAnimation.initialSkinName = defaultSkinName;
		mSkeletonAnimation.AnimationName = defaultMotionName;
		mSkeletonAnimation.loop = isLoop;
		
		// 各設定を反映させる場合はResetを呼び出す
		mSkeletonAnimation.Reset();
	}
}
