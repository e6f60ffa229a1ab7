/*
 * Saves player progress as JSON in a .lostcat file under persistentDataPath and reads it back.
 * updateLevelData loads the whole save, changes one level's record and writes everything again.
 * levelDataList has one entry per level up to reachedLevel, and the last entry is a blank record
 * for the level not yet cleared.
 */
using System.IO;
using UnityEngine;
using System.Collections.Generic;
public class gameData
{
    public static void updateLevelData(int level, int count, float ctime) {
        var data = loadData();
        levelData ld = new levelData();
        ld.levelNum = level;
        ld.fishCount = count>3?3:count;
        ld.CompleteTime = ctime;
        // For an already cleared level, the record is replaced only by more fish, or by equal fish
        // in a shorter time. With 2 fish at 40 s stored, 2 fish at 35 s replaces it and 1 fish at
        // 20 s does not.
        if (level<data.reachedLevel)
        {
            if (count>data.levelDataList[level-1].fishCount)
            {
                data.levelDataList[level - 1] = ld;
            }else if(count == data.levelDataList[level - 1].fishCount
                && ctime<data.levelDataList[level - 1].CompleteTime){
                data.levelDataList[level - 1] = ld;
            }
        }
        else if (level==data.reachedLevel)
        {
            // Clearing the newest level unlocks the next one and appends a blank record, so the
            // index reachedLevel-1 stays valid.
            ++data.reachedLevel;
            data.levelDataList[level - 1] = ld;
            data.levelDataList.Add(new levelData());
        }
        saveData(data);
    }
    public static void saveData(playerData playerdata) {
        string dataPath = Application.persistentDataPath + "/"+ "gameData" + ".lostcat";
        
        if (File.Exists(dataPath))
        {
            File.Delete(dataPath);
        }
        File.WriteAllText(dataPath, JsonUtility.ToJson(playerdata));
    }
    public static playerData loadData() {

        string dataPath = Application.persistentDataPath + "/" + "gameData" + ".lostcat";
        if (!File.Exists(dataPath))//文件不存在
        {
            playerData newPlayerData = new playerData(1, 0, 0);

            saveData(newPlayerData);
            return newPlayerData;
        }
        // Defaults are set first, so fields missing from the JSON keep them. If JsonUtility
        // rejects the text, a fresh level-1 save is used instead.
        playerData playerdata = new playerData(1, 0, 0);
        try
        {
            JsonUtility.FromJsonOverwrite(File.ReadAllText(dataPath), playerdata);
        }
        catch (System.ArgumentException)
        {
            playerdata = new playerData(1, 0, 0);
        }
        return playerdata;
    }
}
[System.Serializable]
public class playerData{
    public bool BGMSwitch = true;
    public bool SoundEffectsSwitch = true;
    public float BGMVolume = 0.5f;
    public float SoundEffectVolume = 0.5f;
    public int reachedLevel = 1;
    public List<levelData> levelDataList = new List<levelData>();
    public playerData(int level, int fishCount, float completeTime) {
        this.reachedLevel = level;
        levelData ld = new levelData();
        ld.levelNum = level;
        ld.fishCount = fishCount;
        ld.CompleteTime = completeTime;
        levelDataList.Add(ld);
    }
}
[System.Serializable]
public struct levelData{
    public int levelNum;
    public int fishCount;
    public float CompleteTime;
}
