/*
 * Tests the save file, the event bus, the resource cache and the tween without loading a scene.
 * Each test calls the static APIs directly and checks the results by reading the save back through
 * loadData. The constructor gives each test a fresh temp directory as the save location, so saves
 * written by one test never reach another.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The rules the game rests on that need no scene: the save, the event bus, the resource cache and the tween.</summary>
public class RulesTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test first runs Game.ClearStatics and
    /// then gets its own new temp directory as persistentDataPath.
    /// </summary>
    public RulesTests()
    {
        Game.ClearStatics();
        Application.persistentDataPath = Directory.CreateTempSubdirectory("rules").FullName;
    }

    static string SavePath => Application.persistentDataPath + "/gameData.lostcat";

    [Fact]
    public void NoFileOrABrokenFileGivesAFreshLevelOneSave()
    {
        // With no file present, loadData returns reachedLevel 1 with one level entry and also
        // writes the file to disk.
        var fresh = gameData.loadData();
        Assert.Equal(1, fresh.reachedLevel);
        Assert.Single(fresh.levelDataList);
        Assert.True(File.Exists(SavePath));

        // The text is not valid JSON, yet loading still falls back to a fresh level-one save.
        File.WriteAllText(SavePath, "{ not json");
        var broken = gameData.loadData();
        Assert.Equal(1, broken.reachedLevel);
        Assert.Single(broken.levelDataList);
    }

    [Fact]
    public void SavedSettingsAndLevelsLoadBack()
    {
        var data = new playerData(1, 0, 0) { BGMVolume = 0.25f, reachedLevel = 3 };
        // The constructor already made one entry, which is why the count checked below is 2 after
        // adding just this one.
        data.levelDataList.Add(new levelData { levelNum = 2, fishCount = 2, CompleteTime = 12.5f });
        gameData.saveData(data);

        var loaded = gameData.loadData();
        Assert.Equal(0.25f, loaded.BGMVolume);
        Assert.Equal(3, loaded.reachedLevel);
        Assert.Equal(2, loaded.levelDataList.Count);
        Assert.Equal(12.5f, loaded.levelDataList[1].CompleteTime);
    }

    [Fact]
    public void ClearingTheNewestLevelUnlocksTheNext()
    {
        // Clearing level 1 while it is the reached level raises reachedLevel to 2 and appends a
        // level 2 entry with 0 fish. The record keeps 3 fish even though 5 were passed.
        gameData.updateLevelData(1, 5, 40);
        var data = gameData.loadData();
        Assert.Equal(2, data.reachedLevel);
        Assert.Equal(3, data.levelDataList[0].fishCount);
        Assert.Equal(40, data.levelDataList[0].CompleteTime);
        Assert.Equal(0, data.levelDataList[1].fishCount);
    }

    [Fact]
    public void ARecordIsReplacedByMoreFishOrAsManyInLessTime()
    {
        // Trace of the calls: (1, 20) has fewer fish and is ignored. (2, 50) is slower and
        // ignored. (2, 35) is faster and replaces (2, 40). (3, 60) has more fish and wins despite
        // the longer time. Replaying level 1 unlocks nothing beyond level 2.
        gameData.updateLevelData(1, 2, 40);
        gameData.updateLevelData(1, 1, 20);
        Assert.Equal((2, 40f), Record(1));
        gameData.updateLevelData(1, 2, 50);
        Assert.Equal((2, 40f), Record(1));
        gameData.updateLevelData(1, 2, 35);
        Assert.Equal((2, 35f), Record(1));
        gameData.updateLevelData(1, 3, 60);
        Assert.Equal((3, 60f), Record(1));
        Assert.Equal(2, gameData.loadData().reachedLevel);
    }

    static (int, float) Record(int level)
    {
        // Level numbers start at 1, while list indexes start at 0.
        var record = gameData.loadData().levelDataList[level - 1];
        return (record.fishCount, record.CompleteTime);
    }

    [Fact]
    public void EventsReachTheirListenersInTheOrderAdded()
    {
        var heard = new List<string>();
        EventManager.eventHandler first = (name, data) => heard.Add("first " + data);
        EventManager.eventHandler second = (name, data) => heard.Add(name + " " + data);
        var events = Singleton<EventManager>.Instance;
        events.addListener("die", first);
        events.addListener("die", second);
        events.dispatchEvent("die", 1);
        events.removeListener("die", first);
        // Only the second listener is still attached at this point.
        events.dispatchEvent("die", 2);
        events.removeListener("die", second);
        events.dispatchEvent("die", 3);
        // Dispatching to a name with no listeners, or to one never registered, does nothing and
        // does not throw.
        events.dispatchEvent("unknown", 4);

        Assert.Equal(new[] { "first 1", "die 1", "die 2" }, heard);
        // Removing the last listener also drops the event's key.
        Assert.False(events.GetDic.ContainsKey("die"));
    }

    [Fact]
    public void ResourcesAreCachedOnlyOnceLoaded()
    {
        // The null miss is not cached, since the clip registered afterwards is still found.
        Assert.Null(ResourcesManager.loadAudioClip("jump01"));
        var clip = new AudioClip { name = "jump01" };
        Resources.Register("Sounds/SoundEffects/jump01", clip);
        Assert.Same(clip, ResourcesManager.loadAudioClip("jump01"));

        // Once a clip is cached, registering a different clip under the same path does not replace
        // it.
        Resources.Register("Sounds/SoundEffects/jump01", new AudioClip { name = "other" });
        Assert.Same(clip, ResourcesManager.loadAudioClip("jump01"));
        // The BGM loader does not find a clip that was registered only under the sound effects
        // path.
        Assert.Null(ResourcesManager.loadBGMAudioClip("jump01"));
    }

    class ReadsTheTweenInAwake : MonoBehaviour
    {
        /// <summary>
        /// Adding this component before CustomTween makes this lookup run before the tween's own
        /// Awake.
        /// </summary>
        void Awake() => _ = UnitySingleton<CustomTween>.Instance;
    }

    [Fact]
    public void ASingletonFoundBeforeItsOwnAwakeKeepsItsObject()
    {
        var holder = new GameObject("holder");
        // The object stays inactive until both components are attached, so no Awake runs early.
        holder.SetActive(false);
        holder.AddComponent<ReadsTheTweenInAwake>();
        var tween = holder.AddComponent<CustomTween>();
        holder.SetActive(true);
        Engine.FlushDestroys();
        // Unity's bool conversion is false for a destroyed object, so this check shows the holder
        // survived.
        Assert.True(holder);
        Assert.Same(tween, UnitySingleton<CustomTween>.Instance);
    }

    [Fact]
    public void TweenMovesAndRotatesOverItsDuration()
    {
        var target = new GameObject("target").transform;
        var tween = UnitySingleton<CustomTween>.Instance;
        tween.MoveTo(target, Vector3.zero, new Vector3(3, 4, 0), 0.5f);
        Engine.Frame();
        Engine.Frame();
        // Moving 5 units over 0.5 s is 10 units per second, and 20/60 units is two sixtieths of a
        // second at that speed.
        Assert.Equal(20f / 60, target.position.magnitude, 3);
        for (int i = 0; i < 40; i++) Engine.Frame();
        Assert.Equal(3, target.position.x, 1);
        Assert.Equal(4, target.position.y, 1);

        tween.RotateTo(target, Vector3.zero, new Vector3(0, 0, 90), 0.5f);
        for (int i = 0; i < 40; i++) Engine.Frame();
        // Checked to zero decimal places.
        Assert.Equal(90, target.eulerAngles.z, 0);
    }
}
