/*
 * Loads Unity assets with Resources.Load and caches them in static dictionaries. Each key is the
 * folder prefix plus the asset name, so a second request for the same path returns the cached
 * object. Each public loader only picks a dictionary and a prefix, then hands off to the generic
 * loadResource. The two prefab loaders share one dictionary and the two audio loaders share
 * another, and the prefixes keep their keys apart. The remove methods drop cache entries by key.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourcesManager
{

    private const string UI_URL = "";
    private const string PREFAB_UI_URL = "Prefabs/UI/";
    private const string PREFAB_Level_URL = "Prefabs/Level/";
    private const string DATA_URL = "";
    private const string SOUND_URL = "Sounds/SoundEffects/";
    private const string BGM_URL = "Sounds/Bgms/";

    private static Dictionary<string, Object> UI_Res = new Dictionary<string, Object>();      //存储image 的字典
    private static Dictionary<string, Object> Prefab_Res = new Dictionary<string, Object>();  //存储预制体的字典 
    private static Dictionary<string, Object> Data_Res = new Dictionary<string, Object>();
    private static Dictionary<string, Object> Sound_Res = new Dictionary<string, Object>();

    private static bool usingAssetBundle = false;

    //加载UI组件
    public static Sprite loadImage(string name, bool usingAB = false)
    {
        return loadResource<Sprite>(UI_Res, UI_URL, name, usingAB);
    }
    //加载预制体
    public static GameObject loadUIPrefab(string name, bool usingAB = false)
    {
        return loadResource<GameObject>(Prefab_Res, PREFAB_UI_URL, name, usingAB);
    }
    public static GameObject loadLevelPrefab(string name, bool usingAB = false)
    {
        return loadResource<GameObject>(Prefab_Res, PREFAB_Level_URL, name, usingAB);
    }
    //加载数据文件
    public static TextAsset loadDataTable(string name, bool usingAB = false)
    {
        return loadResource<TextAsset>(Data_Res, DATA_URL, name, usingAB);
    }

    //加载音乐
    public static AudioClip loadAudioClip(string name, bool usingAB = false)
    {
        return loadResource<AudioClip>(Sound_Res, SOUND_URL, name, usingAB);
    }

    public static AudioClip loadBGMAudioClip(string name, bool usingAB = false)
    {
        return loadResource<AudioClip>(Sound_Res, BGM_URL, name, usingAB);
    }

    //加载资源
    private static T loadResource<T>(Dictionary<string, Object> res, string url, string name, bool usingAB = false)
    where T : Object
    {
        // The cache key is the full load path: url "Sounds/Bgms/" and name "BGM02" give
        // "Sounds/Bgms/BGM02", and that same string is passed to Resources.Load.
        name = url + name;
        if (res.ContainsKey(name))
        {
            // Each dictionary only receives entries from loaders of a single type, so the cast
            // back to T matches what was stored.
            return (T)res[name];
        }
        if (!usingAB)
        {
            T resource = Resources.Load<T>(name);
            // Only successful loads are cached, using the Unity object's implicit bool, which is
            // false for null. A missing asset returns null and is looked up again on the next
            // call.
            if(resource)
                res.Add(name, resource);
            return resource;
        }
        else
        {
            return null;
        }
    }

    //移除图片
    public static void removeSprite(string name)
    {
        // Null is turned into an empty key because Dictionary.ContainsKey throws
        // ArgumentNullException on a null key.
        name = name ?? "";
        if (UI_Res.ContainsKey(name))
        {
            UI_Res.Remove(name);
        }
    }

    //移除预制体
    public static void removePrefab(string name)
    {
        name = name ?? "";
        // Prefabs are cached under their full path, such as "Prefabs/Level/level1".
        if (Prefab_Res.ContainsKey(name))
        {
            Prefab_Res.Remove(name);
        }
    }
}
