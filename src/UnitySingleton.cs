/*
 * Gives one component instance per type T. Instance returns the cached component, or else finds
 * one in the scene, or else creates a hidden GameObject that is never saved and adds T to it.
 * Awake registers the first instance and keeps it across scene loads; any later copy destroys its
 * own GameObject.
 */
using UnityEngine;

/// <summary>  
/// 泛型单例，继承MonoBehavior方便使用协程等属性  
/// </summary>  
public abstract class UnitySingleton<T> : MonoBehaviour where T : Component
{
    /// <summary>
    /// The field is static per closed generic type, so each T keeps its own instance.
    /// </summary>
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                //问Unity要（当前场景下是否挂载过该脚本物体的实例对象）  
                _instance = FindObjectOfType(typeof(T)) as T;
                if (_instance == null)
                {
                    //创建游戏物体，命名为该T脚本的名称，并为该物体添加T脚本  
                    GameObject obj = new GameObject();
                    // AddComponent runs Awake at once, so the new object is registered and kept
                    // across scene loads before this assignment.
                    _instance = (T)obj.AddComponent(typeof(T));

                    //翻转隐藏标记  
                    //HideFlags.HideInHierarchy  隐藏在游戏窗口场景中  
                    //HideFlags.HideInInspector  隐藏在监视面板中  
                    //HideFlags.DontSave         当游戏物体保存时不保存当前对象，否则当退出场景后再进入该游戏窗口依然存在该物体  
                    //HideFlags.NotEditable      标记该游戏物体不可编辑  
                    //|             是或运算符，两个标记可同时执行  
                    obj.hideFlags = HideFlags.HideAndDontSave;
                    //物体名称  
                    obj.name = typeof(T).Name;
                }
            }

            return _instance;
        }
    }

    /// <summary>  
    /// 避免在 Awake() 中出现初始化的相关问题  
    /// </summary>  
    public virtual void Awake()
    {
        // A subclass that overrides Awake must call base.Awake, or this registration and the
        // removal of duplicates do not happen.
        // Instance may already have found this object in the scene before its Awake ran.
        if (_instance == null || _instance == this)
        {
            _instance = this as T;
            // 设置该脚本挂载物体为跨场景不删除  
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            // This destroys the whole GameObject, including any other components on it.
            Destroy(this.gameObject);
        }
    }
}
