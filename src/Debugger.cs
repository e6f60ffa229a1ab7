/*
 * Sends messages to a platform-dependent log. On Android and iPhone players, all three levels go
 * to DebugManager.Log, so their severity is not kept. On other platforms they go to Unity's
 * Debug.Log, Debug.LogError or Debug.LogWarning. A null msg throws at ToString.
 */
using UnityEngine;

public class Debugger
{
    public static void Log(object msg)
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            DebugManager.Log(msg.ToString());
        }
        else
            Debug.Log(msg.ToString());
    }

    public static void LogError(object msg)
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            DebugManager.Log(msg.ToString());
        }
        else
            Debug.LogError(msg.ToString());
    }

    public static void LogWarning(object msg)
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            DebugManager.Log(msg.ToString());
        }
        else
             Debug.LogWarning(msg.ToString());
    }
}
