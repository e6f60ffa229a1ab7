/*
 * Creates a single plain instance of T on first access. T needs a public parameterless
 * constructor. A double-checked lock makes concurrent first calls create only one instance.
 */
using UnityEngine;

/// <summary>  
/// 泛型单例，非继承MonoBehavior  
/// </summary>  
public abstract class Singleton<T> where T : new()
{
    private static T _instance;

    private static object mutex = new object();

    public static T Instance
    {
        get
        {
            // 双层检测锁  
            if (_instance == null)
            {
                lock (mutex)
                {
                    if (_instance == null)
                    {
                        _instance = new T();
                    }
                }
            }
            return _instance;
        }
    }

    protected Singleton() { }
}
