/*
 * The log on phone players: each line is appended to debug.log under persistentDataPath.
 */
using System.IO;
using UnityEngine;

public class DebugManager
{
    public static void Log(string msg)
    {
        File.AppendAllText(Application.persistentDataPath + "/" + "debug" + ".log", msg + "\n");
    }
}
