/*
 * Loads textures from the Resources folder under SpineData or from asset bundle files at paths
 * given by MDownloadContents, and keeps the decoded textures in a shared cache. Each texture
 * starts as a TextAsset of encoded image bytes, which CreateTexture decodes into a Texture2D; the
 * sprite loaders then wrap it in a Sprite with a centered or top-left pivot. The cache is a
 * dictionary plus a queue of keys in insertion order. SetCache evicts the oldest key once the
 * count passes a limit that depends on the scene and on device memory. RemoveAllTexture empties
 * both structures together.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class ResourcesLoader
{
    /// <summary>
    /// Decoded textures, keyed either by Resources path or by bundle path plus "_" and the asset
    /// name; every key here is also in keyQueue.
    /// </summary>
    private static Dictionary<string, Texture2D> texChache = new Dictionary<string, Texture2D>();
    /// <summary>
    /// Keys in the order they were cached. A cache hit does not move its key, so eviction is
    /// first-in first-out rather than least-recently-used.
    /// </summary>
    private static Queue<string> keyQueue = new Queue<string>();
    private static string resourceDirName = "SpineData";
    /// <summary>
    /// Running count of evictions; SetCache uses it to call Resources.UnloadUnusedAssets once every
    /// ten evictions.
    /// </summary>
    private static int remove_count = 0;

    private static string GetPath(string dir_name)
    {
        return resourceDirName + "/" + dir_name + "/";
    }

    //Texture2D読み込み・キャッシュメソッド
    public static Texture2D LoadTexture(string dir_name, string file_name, int width, int height)
    {
        // Example: dir_name "hero" and file_name "skeleton" give the load path and cache key
        // SpineData/hero/skeleton.
        string path = GetPath(dir_name) + file_name;
        Texture2D tex = null;
        if (texChache.ContainsKey(path))
        {
            tex = texChache[path];
        }
        else
        {
            TextAsset textAsset = Resources.Load(path) as TextAsset;
            // A missing resource returns null and caches nothing, so a later call tries the load
            // again.
            if (textAsset == null) return null;

            bool comp = false;

            if (file_name == "skeleton" || file_name == "e_skeleton")
            {
                comp = true;
            }
            tex = CreateTexture(textAsset, FilterMode.Bilinear, comp);
            SetCache(path, tex);
        }
        // The name is also set on cache hits, so the texture carries the name of its latest
        // request.
        tex.name = file_name;
        return tex;
    }

    public static Sprite Load2DSprite(string dir_name, string file_name, int width, int height)
    {
        // The directory name selects the content entry. If there is no entry, or its bundle has no
        // such texture, the method returns null.
        MDownloadContents mdc = DataManager.Instance.GetMDownloadContents(dir_name);
        Texture2D tex = null;
        if (mdc != null)
        {
            tex = LoadTexture(mdc, file_name);
        }

        if (tex == null)
        {
            return null;
        }

        tex.name = file_name;
        // true gives a centered pivot.
        Sprite sprite = CreateSpriteForTex(tex, true, width, height);
        return sprite;
    }

    public static Sprite Load2DSpriteTopLeft(string dir_name, string file_name, int width, int height)
    {
        MDownloadContents mdc = DataManager.Instance.GetMDownloadContents(dir_name);
        Texture2D tex = null;
        if (mdc != null) 
        {
            tex = LoadTexture(mdc, file_name);
        }

        if (tex == null)
        {
            return null;
        }

        tex.name = file_name;
        // false gives a top-left pivot of (0, 1).
        Sprite sprite = CreateSpriteForTex(tex, false, width, height);
        return sprite;
    }

    public static TextAsset LoadTextAsset (string dir_name, string file_name)
    {
        string path = GetPath(dir_name);
        var textAsset = Resources.Load(path + file_name) as TextAsset;
        return textAsset;
    }

    //スプライトアニメ用Texture2D読み込みメソッド
    public static Texture2D CreateTexture(TextAsset textAsset, FilterMode filterMode, bool isComp = false)
    {
        Texture2D tex = null;

        //圧縮設定
        isComp = true;

        if (isComp)
        {
            string text = UnityEngine.SystemInfo.graphicsDeviceName;
            // Graphics devices whose name contains Adreno get the ATC_RGBA8 format; all other
            // devices get RGBA4444.
            if (text.Contains("Adreno"))
            {
                tex = new Texture2D(128, 128, TextureFormat.ATC_RGBA8, false);
            }
            else
            {
                tex = new Texture2D(128, 128, TextureFormat.RGBA4444, false);
            }
        }
        else
        {
            tex = new Texture2D(128, 128, TextureFormat.RGBA4444, false);
        }

        // LoadImage decodes the image bytes and resizes the texture to the image's own dimensions,
        // so the 128 x 128 passed to the constructor does not limit the result.
        tex.LoadImage(textAsset.bytes);
        tex.wrapMode = TextureWrapMode.Clamp;
        tex.filterMode = filterMode;
        tex.anisoLevel = 1;
        tex.mipMapBias = 0.0f;
        // Apply with both flags true rebuilds the mipmaps and drops the CPU-side copy, so scripts
        // can no longer read or change the pixels afterward.
        tex.Apply(true, true);
        return tex;
    }

    //Texture2Dからスプライト作成メソッド
    public static Sprite CreateSpriteForTex(Texture2D tex, bool is_center, int width, int height)
    {
        Vector2 pivot = Vector2.zero;
        if (is_center)
        {
            pivot = new Vector2(0.5f, 0.5f);
        }
        else
        {
            pivot = new Vector2(0f, 1f);
        }

        // A pixels-per-unit value of 1 makes one world unit equal one texel, so a texture 256
        // pixels wide gives a sprite 256 units wide. The rect always spans the whole texture.
        Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), pivot, 1f, 1, SpriteMeshType.FullRect);
        return sprite;
    }

    private static void SetCache(string path,Texture2D tex)
    {
        // On devices with less than 1024 MB of system memory, a texture larger than 512 on either
        // side is returned uncached and is decoded again on every request.
        if (SystemInfo.systemMemorySize < 1024)
        {
            if (tex.width > 512 || tex.height > 512)
            {
                return;
            }
        }
        texChache.Add(path, tex);
        keyQueue.Enqueue(path);

        // Only one key is evicted per insertion, so after a scene change lowers the limit from 50
        // to 10, the cache shrinks by one entry per new texture.
        if (texChache.Count > GetMaxCache())
        {
            string path_old = keyQueue.Dequeue();
            if (texChache.ContainsKey(path_old))
            {
                Texture2D tex2d = texChache[path_old];
                tex2d = null;
                texChache.Remove(path_old);
                remove_count++;

                // The check runs after the increment, so unloading happens on the 9th, 19th and
                // 29th eviction, and so on.
                if ((remove_count + 1) % 10 == 0)
                {
                    Resources.UnloadUnusedAssets();
                }
            }
        }
    }

    private static int GetMaxCache()
    {
        // The limit is 50 textures in the quest, online and unit scenes, and 10 in other scenes or
        // when no SceneManager exists. Devices with less than 1024 MB of memory halve it to 25 or
        // 5.
        int max = 10;
        int devcide = 1;
        if (SceneManager.Instance != null)
        {
            if (SceneManager.Instance.mScene.NowScene.scene == Define.SCENE_QUEST ||
                SceneManager.Instance.mScene.NowScene.scene == Define.SCENE_ONLINE ||
                SceneManager.Instance.mScene.NowScene.scene == Define.SCENE_UNIT)
            {
                max = 50;
            }
            else
            {
                max = 10;
            }
        }
        else
        {
            max = 10;
        }

        if (SystemInfo.systemMemorySize < 1024)
        {
            devcide = 2;
        }
        max = max / devcide;
        return max;
    }

    public static void RemoveAllTexture()
    {
        foreach (string path_old in texChache.Keys)
        {
            Texture2D tex2d = texChache[path_old];
            tex2d = null;
        }

        // The dictionary and the queue are cleared together, so SetCache never dequeues a key left
        // from an earlier cache.
        texChache.Clear();
        keyQueue.Clear();
        Resources.UnloadUnusedAssets();
    }

    public static bool Exists(string path)
    {
        return System.IO.File.Exists(path);
    }

    public static void SaveAssets(MDownloadContents contents,byte[] bytes)
    {
        System.IO.File.WriteAllBytes(contents.GetPath(), bytes);
        // SaveVer runs only after WriteAllBytes returns, so it is skipped if the write throws.
        contents.SaveVer();
    }

    public static TextAsset GetTextAsset(MDownloadContents contents,string assetname)
    {
        TextAsset textAsset = null;
        // Each call opens the bundle file again. Unload(false) releases the bundle but keeps the
        // loaded TextAsset usable by the caller.
        AssetBundle assetBundle = AssetBundle.CreateFromFile(contents.GetPath());
        textAsset = assetBundle.Load(assetname) as TextAsset;
        assetBundle.Unload(false);
        GameObject.Destroy(assetBundle);
        return textAsset;
    }

    public static Texture2D LoadTexture(MDownloadContents contents, string assetname)
    {
        string assetPath = contents.GetPath();
        // Bundle cache keys join the bundle file path and the asset name with "_", e.g. the path
        // followed by "_skeleton".
        string path = assetPath + "_" + assetname;
        Texture2D tex = null;
        if (texChache.ContainsKey(path))
        {
            tex = texChache[path];
        }
        else
        {
            TextAsset textAsset = GetTextAsset(contents,assetname);
            if (textAsset == null) return null;

            bool comp = false;

            if (assetname == "skeleton" || assetname == "e_skeleton")
            {
                comp = true;
            }
            tex = CreateTexture(textAsset, FilterMode.Bilinear, comp);
            SetCache(path, tex);
        }
        tex.name = assetname;
        return tex;
    }


   

}
