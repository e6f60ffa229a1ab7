/*
 * Forwards application lifecycle events to Umeng Analytics: pause when the app goes to the
 * background, resume when it returns, and a process-kill report on quit.
 */
using UnityEngine;

/// <summary>
/// 当Application达到退出程序的条件时，例如点击home键，或者按下ESC按钮，监听Application.OnApplicationPause函数，调用onPause方法，当游戏再次进入前台运行时，调用onResume方法。
/// </summary>
public class UmengAndroidLifeCycleCallBack : MonoBehaviour
{
    void Awake()
    {
        // The object is kept across scene loads so these callbacks keep firing in every level.
        DontDestroyOnLoad(this.transform.gameObject);
    }

    void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            Umeng.Analytics.onPause();
        }
        else
        {
            Umeng.Analytics.onResume();
        }
    }
    private void OnApplicationQuit()
    {
        Umeng.Analytics.onKillProcess();
    }
}
