/*
 * Builds Spine skeleton animations at runtime from separate assets: it loads texture pages, an
 * atlas text and a skeleton JSON, gives each texture its own material using the shared shader, and
 * feeds these into newly created AtlasAsset and SkeletonDataAsset instances. Each create method
 * then adds a new SkeletonAnimation component to this GameObject, resets it, applies the default
 * skin, motion and loop setting, resets it again and returns it. Two overloads load by folder name
 * and two read from an MDownloadContents object. The effect variants use "e_skeleton" files and
 * never loop. The private fields hold only the objects from the latest call.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;

public class SpineBuilder : MonoBehaviour
{
	/// <summary>
	/// Used for every material built here; if it is left unset in the Inspector, Awake loads one
	/// from Resources.
	/// </summary>
	public Shader shader;
	public string resourceDirName = "SpineData";			// リソースフォルダの名前
	/// <summary>
	/// Folder name passed to ResourcesLoader by the parameterless methods; the effect method
	/// prefixes it, so "chara_001" becomes "effect_chara_001".
	/// </summary>
	public string spineDirName = "chara_001";				// リソース内部のSpineデータがあるフォルダ名
	/// <summary>
	/// Copied into each SkeletonDataAsset this component creates.
	/// </summary>
	public float scale = 1.0f;
	public string defaultSkinName  = "1_normal";		// デフォルトスキン名
	public string defaultMotionName = "1_wait";		// デフォルトモーション名

	/// <summary>
	/// Read only by the character methods; the effect methods always set loop to false.
	/// </summary>
	public bool isLoop = true;								// モーションをループさせるか

	/// <summary>
	/// Cleared and refilled on each character call; its order becomes the atlas material order.
	/// </summary>
	private List<Material> mats = new List<Material>();
	private Texture2D tex;
	private TextAsset atlasText;
	private TextAsset jsonText;
	private AtlasAsset mAtlasAsset;
	private SkeletonDataAsset mSkeltonDataAsset;
	private SkeletonAnimation mSkeletonAnimation;

	void Awake(){
		// The create methods build their materials from this shader, so it must be set before any
		// of them is called.
		if (shader == null)	shader = Resources.Load("Shaders/Skeleton") as Shader;
	}

	/// <summary>
	/// Spineデータのセットアップと生成を行い、SkeletonAnimationを返す
	/// </summary>
	public SkeletonAnimation CreateSkeletonAnimation() {
		mats.Clear();
		// Tries up to three texture pages: i=0 loads "skeleton", i=1 "skeleton2" and i=2
		// "skeleton3"; no name ends in "1".
		for (int i = 0; i < 3; ++i) {
			string s = string.Empty;
			if( 0 < i) s = (i+1).ToString();

			// This local hides the tex field. A missing page is skipped and the loop goes on, so
			// if "skeleton2" is absent but "skeleton3" exists, the list holds two materials.
			Texture tex = ResourcesLoader.LoadTexture(spineDirName, "skeleton" + s, 512, 256);

			if (tex != null)
			{
				Material mat = new Material(shader);
				mat.mainTexture = tex;
				mats.Add(mat);
			}
		}

		// 埋め込まれたAtlasをロード
		atlasText = ResourcesLoader.LoadTextAsset(spineDirName, "skeleton.atlas");
		jsonText = ResourcesLoader.LoadTextAsset(spineDirName, "skeleton.json");

		// アトラスをロード
		mAtlasAsset = ScriptableObject.CreateInstance(typeof(AtlasAsset)) as AtlasAsset;
		mAtlasAsset.atlasFile = atlasText;
		// Sized from the list, so it holds zero to three materials in the order they were loaded.
		mAtlasAsset.materials = new Material[mats.Count];

		for (int i = 0; i < mAtlasAsset.materials.Length; i++) {
			mAtlasAsset.materials[i] = mats[i];
		}

		// SkeletonDataAsset(Spine Unity Inspectorタブで出来る設定項目)の生成
		mSkeltonDataAsset = ScriptableObject.CreateInstance(typeof(SkeletonDataAsset)) as SkeletonDataAsset;
		mSkeltonDataAsset.atlasAsset = mAtlasAsset;
		mSkeltonDataAsset.skeletonJSON = jsonText;
		mSkeltonDataAsset.scale = scale;

		// SkeletonAnimationをアタッチして初期化を行う
		mSkeletonAnimation = gameObject.AddComponent<SkeletonAnimation>();
		mSkeletonAnimation.skeletonDataAsset = mSkeltonDataAsset;
		// This first Reset runs right after the data asset is assigned, before the skin, motion
		// and loop fields are set.
		mSkeletonAnimation.Reset();

		// デフォルトスキンやモーション、ループなどの再生設定
		mSkeletonAnimation.initialSkinName = defaultSkinName;
		mSkeletonAnimation.AnimationName = defaultMotionName;
		mSkeletonAnimation.loop = isLoop;

		// 各設定を反映させる場合はResetを呼び出す
		mSkeletonAnimation.Reset();

		return mSkeletonAnimation;
	}

	/// <summary>
	/// Spineデータのセットアップと生成を行い、SkeletonAnimationを返す
	/// </summary>
	public SkeletonAnimation CreateSkeletonAnimation(MDownloadContents contents) {
		mats.Clear();
		// Unlike the folder overload, this loop stops at the first missing page, so pages after a
		// gap are never loaded.
		for (int i = 0; i < 3; ++i) {
			string s = string.Empty;
			if(0<i) s = (i+1).ToString();

			Texture tex = ResourcesLoader.LoadTexture(contents,"skeleton"+s);

			if (tex != null)
			{
				Material mat = new Material(shader);
				mat.mainTexture = tex;
				mats.Add(mat);
			}else break;
		}

		// 埋め込まれたAtlasをロード
		atlasText = ResourcesLoader.GetTextAsset(contents,"skeleton.atlas");
		jsonText  = ResourcesLoader.GetTextAsset(contents,"skeleton.json");

		// アトラスをロード
		mAtlasAsset = ScriptableObject.CreateInstance(typeof(AtlasAsset)) as AtlasAsset;
		mAtlasAsset.atlasFile = atlasText;
		mAtlasAsset.materials = new Material[mats.Count];

		for (int i = 0; i < mAtlasAsset.materials.Length; i++) {
			mAtlasAsset.materials[i] = mats[i];
		}

		// SkeletonDataAsset(Spine Unity Inspectorタブで出来る設定項目)の生成
		mSkeltonDataAsset = ScriptableObject.CreateInstance(typeof(SkeletonDataAsset)) as SkeletonDataAsset;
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
		
		return mSkeletonAnimation;
	}

	/// <summary>
	/// Spineエフェクトータのセットアップと生成を行い、SkeletonAnimationを返す
	/// </summary>
	public SkeletonAnimation CreateEffectSkeletonAnimation() {
		// A local name, so the field keeps its value for later calls on this component.
		string effectDirName = "effect_" + spineDirName;
		// Writes to the field, not a local; an effect always gets exactly one material, whether or
		// not the texture loaded.
		tex = ResourcesLoader.LoadTexture(effectDirName, "e_skeleton",512,256);

		Material mat = new Material(shader);
		mat.mainTexture = tex;
		
		// 埋め込まれたAtlasをロード
		atlasText = ResourcesLoader.LoadTextAsset(effectDirName, "e_skeleton.atlas");
		jsonText = ResourcesLoader.LoadTextAsset(effectDirName, "e_skeleton.json");
		
		// Returns before any asset or component is created; the material and tex set above are
		// kept as they are.
		if( atlasText == null || jsonText == null){
			return null;
		}

		// アトラスをロード
		mAtlasAsset = ScriptableObject.CreateInstance(typeof(AtlasAsset)) as AtlasAsset;
		mAtlasAsset.atlasFile = atlasText;
		mAtlasAsset.materials = new Material[1];
		mAtlasAsset.materials[0] = mat;
		
		// SkeletonDataAsset(Spine Unity Inspectorタブで出来る設定項目)の生成
		mSkeltonDataAsset = ScriptableObject.CreateInstance(typeof(SkeletonDataAsset)) as SkeletonDataAsset;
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
		// Effects play once no matter what isLoop is set to.
		mSkeletonAnimation.loop = false;
		
		// 各設定を反映させる場合はResetを呼び出す
		mSkeletonAnimation.Reset();
		
		return mSkeletonAnimation;
	}

	/// <summary>
	/// Spineエフェクトータのセットアップと生成を行い、SkeletonAnimationを返す
	/// </summary>
	public SkeletonAnimation CreateEffectSkeletonAnimation(MDownloadContents contents) {
		tex = ResourcesLoader.LoadTexture(contents,"e_skeleton");
		
		Material mat = new Material(shader);
		mat.mainTexture = tex;
		
		// 埋め込まれたAtlasをロード
		atlasText = ResourcesLoader.GetTextAsset(contents,"e_skeleton.atlas");
		jsonText = ResourcesLoader.GetTextAsset(contents,"e_skeleton.json");
		
		// Same early null return as the folder-based effect method, checked after the material is
		// already built.
		if( atlasText == null || jsonText == null){
			return null;
		}
		
		// アトラスをロード
		mAtlasAsset = ScriptableObject.CreateInstance(typeof(AtlasAsset)) as AtlasAsset;
		mAtlasAsset.atlasFile = atlasText;
		mAtlasAsset.materials = new Material[1];
		mAtlasAsset.materials[0] = mat;
		
		// SkeletonDataAsset(Spine Unity Inspectorタブで出来る設定項目)の生成
		mSkeltonDataAsset = ScriptableObject.CreateInstance(typeof(SkeletonDataAsset)) as SkeletonDataAsset;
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
		mSkeletonAnimation.loop = false;
		
		// 各設定を反映させる場合はResetを呼び出す
		mSkeletonAnimation.Reset();
		
		return mSkeletonAnimation;
	}
}
