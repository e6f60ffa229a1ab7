/*
 * Checks the main menu, settings, level list, sounds, analytics lines and logging, driven by typed
 * Player commands and by direct calls on the manager singletons. Some tests restart the game,
 * keeping the data folder, to read back what was saved. Save writes progress so the level list has
 * cells to page through, Source finds the audio source holding a named clip on GameController, and
 * Children lists a node's child names in order for comparing cells and screens.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The menus, the level list, sounds and logs, through the scene as the stand-in Player builds it.</summary>
public class MenuTests
{
    const string Menu = "Canvas/mainUI/mainMenu/";
    const string Settings = "Canvas/mainUI/settingsUI/";
    const string List = "levelChooseList/LevelChooseList/";
    const string Cells = List + "levelList/LevelContent/";
    /// <summary>
    /// The cheat panel, under the list node named zuobiqi.
    /// </summary>
    const string Cheat = List + "levelList/zuobiqi/panel";

    public MenuTests() => Game.Start();

    static bool Active(string path) => Game.Find(path).activeInHierarchy;
    static SoundsManager Sounds => UnitySingleton<SoundsManager>.Instance;
    /// <summary>
    /// Takes the last match when several sources on GameController hold that clip.
    /// </summary>
    static AudioSource Source(string clip) =>
        Game.Find("GameController").GetComponents<AudioSource>().Last(s => s.clip != null && s.clip.name == clip);

    static void Save(int reachedLevel)
    {
        // Each level from 2 below the reached one gets level % 4 fish, and the reached level gets
        // 0. For example, Save(32) gives level 31 three fish, level 2 two and level 4 none.
        var data = new playerData(1, 1, 0) { reachedLevel = reachedLevel };
        for (int level = 2; level <= reachedLevel; level++)
            data.levelDataList.Add(new levelData { levelNum = level, fishCount = level < reachedLevel ? level % 4 : 0 });
        gameData.saveData(data);
    }

    [Fact]
    public void StartBootsTheManagersPlaysTheMusicAndShowsTheMainMenu()
    {
        var controller = Game.Find("GameController");
        Assert.NotNull(controller.GetComponent<UIManager>());
        Assert.NotNull(controller.GetComponent<GameManagerClass>());
        Assert.NotNull(controller.GetComponent<eachlevelData>());
        // BGM02 plays from startup, while the level list and the joystick start hidden.
        Assert.True(Source("BGM02").isPlaying);
        Assert.True(Active("Canvas/mainUI"));
        Assert.False(Active("Canvas/InGameUI"));
        Assert.False(Active(List));
        Assert.False(Active("gameUI/joyStick_ui"));
    }

    [Fact]
    public void PlayOpensTheLevelListAndHomeReturns()
    {
        // The play button also prints the analytics line "Umeng: event StartGame".
        Assert.Contains("Umeng: event StartGame", Game.Run("click " + Menu + "playButton"));
        Assert.False(Active("Canvas/mainUI"));
        Assert.True(Active(Cells + "level1/levelCell"));

        Game.Run("click " + List + "home");
        Assert.True(Active("Canvas/mainUI"));
        Assert.False(Active(List));
    }

    [Fact]
    public void SettingsVolumesAreSavedOnCloseAndReadAtTheNextStart()
    {
        // While the panel is open the slider sets the music volume at once, but the save keeps 0.5
        // until close; the menu cat sits at x -8 and returns to 0 on close.
        Game.Run("click " + Menu + "settingButton", "slide " + Settings + "bgmVolumeSliderNode/bgmVolumeSlider 0.2",
            "slide " + Settings + "soundEffectVolumeSliderNode/soundEffectVolumeSlider 0.9");
        Assert.Equal(-8, Game.Find("Canvas/mainUI/cat").transform.position.x);
        Assert.Equal(0.2f, Source("BGM02").volume);
        Assert.Equal(0.5f, gameData.loadData().BGMVolume);

        Game.Run("click " + Settings + "closeNode/closeButton");
        Assert.False(Active(Settings));
        Assert.Equal(0, Game.Find("Canvas/mainUI/cat").transform.position.x);
        Assert.Equal(0.9f, gameData.loadData().SoundEffectVolume);

        // Restarting on the same data folder reads 0.2 back into both the music and the slider.
        Game.Start(dataFolder: Game.DataFolder);
        Assert.Equal(0.2f, Source("BGM02").volume);
        Game.Run("click " + Menu + "settingButton");
        Assert.Equal(0.2f, Game.Get<Slider>(Settings + "bgmVolumeSliderNode/bgmVolumeSlider").value);

        Game.Run("click " + Settings + "closeNode/closeButton");
        // A level record saved between settings visits survives the later close that writes the
        // volume, so reachedLevel 2 and volume 0.4 both hold.
        gameData.updateLevelData(1, 2, 30);
        Game.Run("click " + Menu + "settingButton", "slide " + Settings + "bgmVolumeSliderNode/bgmVolumeSlider 0.4",
            "click " + Settings + "closeNode/closeButton");
        Assert.Equal((2, 0.4f), (gameData.loadData().reachedLevel, gameData.loadData().BGMVolume));
    }

    [Fact]
    public void QuitSendsTheExitEventAndEndsThePlayer()
    {
        // Quit prints the exit event and the kill line, with "Player: quit" as the last line.
        var output = Game.Run("click " + Menu + "quitButton");
        Assert.Contains("Umeng: event ExitGame", output);
        Assert.Contains("Umeng: kill process", output);
        Assert.EndsWith("Player: quit", output.Trim());
    }

    [Fact]
    public void HoverGrowsOrShrinksTheMenuButtons()
    {
        var label = Game.Get<TMP_Text>(Menu + "playButton/start");
        var preset = label.colorGradientPreset;
        // Enter grows play and settings to 1.5, shrinks quit to 0.8 and gives the play label a
        // four-corner gradient; exit restores scale one and the same preset object.
        Game.Run("enter " + Menu + "playButton", "enter " + Menu + "settingButton", "enter " + Menu + "quitButton");
        Assert.Equal(new Vector3(1.5f, 1.5f, 1), Game.Find(Menu + "playButton").transform.localScale);
        Assert.Equal(ColorMode.FourCornersGradient, label.colorGradientPreset.colorMode);
        Assert.Equal(Vector3.one * 1.5f, Game.Find(Menu + "settingButton").transform.localScale);
        Assert.Equal(Vector3.one * 0.8f, Game.Find(Menu + "quitButton").transform.localScale);

        Game.Run("exit " + Menu + "playButton", "exit " + Menu + "settingButton", "exit " + Menu + "quitButton");
        Assert.Same(preset, label.colorGradientPreset);
        Assert.All(new[] { "playButton", "settingButton", "quitButton" }, b => Assert.Equal(Vector3.one, Game.Find(Menu + b).transform.localScale));
    }

    [Fact]
    public void TheLevelListPagesTheSaveFifteenAPageWithItsFish()
    {
        // With 32 levels reached the list has three pages of 15 and opens on the last, which holds
        // levels 31 and 32.
        Save(32);
        Game.Run("click " + Menu + "playButton");
        Assert.Equal(3, Game.Find(List + "levelPage").transform.childCount);
        Assert.True(Game.Get<Toggle>(List + "levelPage/page3").isOn);
        Assert.Equal(new[] { "level31", "level32" }, Children(Cells));
        Assert.True(Active(Cells + "level31/showpoint/fishNode2/fish2"));
        Assert.False(Active(Cells + "level32/showpoint/fishNode1/fish1"));

        // Page 1 shows levels 1 to 15, page 3 turns off, and no cells are in the pool yet.
        Game.Run("click " + List + "levelPage/page1");
        Assert.False(Game.Get<Toggle>(List + "levelPage/page3").isOn);
        Assert.Equal(Enumerable.Range(1, 15).Select(i => "level" + i), Children(Cells));
        Assert.Equal("2", Game.Get<TMP_Text>(Cells + "level2/title/text_Complete").text);
        Assert.True(Active(Cells + "level2/showpoint/fishNode3/fish3"));
        Assert.False(Active(Cells + "level2/showpoint/fishNode2/fish2"));
        Assert.Equal(0, Game.Find("rootPool").transform.childCount);

        // Back on page 3, two cells show and the other 13 of page 1's 15 are parked under
        // rootPool.
        Game.Run("click " + List + "levelPage/page3");
        Assert.Equal(13, Game.Find("rootPool").transform.childCount);
        Assert.Equal(new[] { "level31", "level32" }, Children(Cells));

        GameObject cell = null;
        // Fourteen takes, one more than the pool holds, still yield a cell under rootPool with a
        // ChooseLevel on levelCell and its first fish hidden.
        for (int i = 0; i < 14; i++) cell = Singleton<ObjectsPoolManager>.Instance.getObjectInPool();
        Assert.Same(Game.Find("rootPool").transform, cell.transform.parent);
        Assert.NotNull(cell.transform.Find("levelCell").GetComponent<ChooseLevel>());
        Assert.False(cell.transform.Find("showpoint/fishNode1/fish1").gameObject.activeSelf);
    }

    static string[] Children(string path) =>
        Game.Find(path).transform.Cast<Transform>().Select(t => t.gameObject.name).ToArray();

    [Fact]
    public void HoverGrowsALevelCellAndALevelWithNoPrefabIsComingSoon()
    {
        Save(3);
        // Hover grows the cell's parent from 1.5 to 1.7 and exit shrinks it back; level 3 has no
        // prefab, so a click shows the coomingSoonHint and loads no level.
        Game.Run("click " + Menu + "playButton", "enter " + Cells + "level3/levelCell");
        Assert.Equal(Vector3.one * 1.7f, Game.Find(Cells + "level3").transform.localScale);
        Game.Run("exit " + Cells + "level3/levelCell");
        Assert.Equal(Vector3.one * 1.5f, Game.Find(Cells + "level3").transform.localScale);

        Game.Run("click " + Cells + "level3/levelCell");
        Assert.True(Active("levelChooseList/coomingSoonHint"));
        Assert.Null(GameObject.FindGameObjectWithTag("level"));
    }

    [Fact]
    public void TenTapsOpenTheCheatPanelThatGivesEarlierLevelsThreeFish()
    {
        Game.Run("click " + Menu + "playButton");
        // Nine taps on the list title leave the cheat panel shut, and the tenth opens it.
        for (int i = 0; i < 9; i++) Game.Run("click " + List + "levelList/title");
        Assert.False(Active(Cheat));
        Game.Run("click " + List + "levelList/title");
        Assert.True(Active(Cheat));

        // Typing 4 and confirming saves reachedLevel 4 with 3 fish on levels 1 to 3 and returns to
        // the main menu; the list then shows four cells on one page.
        Game.Run("type " + Cheat + "/input 4", "click " + Cheat + "/confirm");
        var data = gameData.loadData();
        Assert.Equal(4, data.reachedLevel);
        Assert.All(data.levelDataList.Take(3), level => Assert.Equal(3, level.fishCount));
        Assert.True(Active("Canvas/mainUI"));

        Game.Run("click " + Menu + "playButton");
        Assert.Equal(new[] { "level1", "level2", "level3", "level4" }, Children(Cells));
        Assert.Single(Children(List + "levelPage"));
        Assert.True(Active(Cells + "level3/showpoint/fishNode2/fish2"));
    }

    [Fact]
    public void SoundsPlayPauseAndStop()
    {
        // Called straight on the singleton: exactly one source plays BGM02, and an effect plays at
        // volume 0.5.
        Sounds.playBGM("BGM02");
        Assert.Single(Game.Find("GameController").GetComponents<AudioSource>(), s => s.isPlaying && s.clip.name == "BGM02");
        Sounds.playGameEffect("fish01");
        Assert.True(Source("fish01").isPlaying);
        Assert.Equal(0.5f, Source("fish01").volume);
        Sounds.pauseBGM();
        Assert.False(Source("BGM02").isPlaying);
        Sounds.pauseRecoverBGM();
        Assert.True(Source("BGM02").isPlaying);
        Sounds.pauseAllEffects();
        Assert.False(Source("fish01").isPlaying);
        Sounds.stopBGM();
        Assert.DoesNotContain(Game.Find("GameController").GetComponents<AudioSource>(), s => s.isPlaying);
    }

    [Fact]
    public void AnEffectIsNotRestartedWhileItPlays()
    {
        // The second call, 12 frames in, leaves jump01 running: it ends between 23 and 25 frames
        // after the first call, well before a restart at frame 12 would let it end.
        Sounds.playGameEffect("jump01");
        Game.Run("frames 12");
        Sounds.playGameEffect("jump01");
        Game.Run("frames 11");
        Assert.True(Source("jump01").isPlaying);
        Game.Run("frames 2");
        Assert.False(Source("jump01").isPlaying);
    }

    [Fact]
    public void AVolumeOutsideZeroToOneIsIgnored()
    {
        // 1.5 and -0.1 are dropped, so BGM stays 0.3 in the source and in PlayerPrefs "BGMVolume",
        // and the effect volume stays 0.5.
        Sounds.setBGMVolume(0.3f);
        Sounds.setBGMVolume(1.5f);
        Sounds.setEffectVolume(-0.1f);
        Assert.Equal(0.3f, Source("BGM02").volume);
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("BGMVolume"));
        Assert.Equal(0.5f, Sounds.GetEffectVolume);
    }

    [Fact]
    public void MutesAreKeptInPlayerPrefs()
    {
        Sounds.init();
        Sounds.playGameEffect("fish01");
        // Mute reaches sources made before it (fish01) and after it (jump01) and stores 1 in
        // PlayerPrefs; a later init reads both mutes back.
        Sounds.setBGMMute(true);
        Sounds.setEffectMute(true);
        Sounds.playGameEffect("jump01");
        Assert.True(Source("fish01").mute && Source("jump01").mute);
        Assert.Equal(1, PlayerPrefs.GetInt("BGMMUTED"));
        Assert.Equal(1, PlayerPrefs.GetInt("EffectMUTED"));

        Sounds.init();
        Assert.True(Sounds.GetBGMMuted && Sounds.GetEffectMuted);
        Assert.True(Game.Find("GameController").GetComponents<AudioSource>().Last().mute);
    }

    [Fact]
    public void AnalyticsHearTheSessionTheEventsPauseResumeAndKill()
    {
        // Game.Start's output holds the session line; the pause, resume and quit commands each add
        // one line, in order, after the settings click's event.
        Assert.Contains("Umeng: session started", Game.Start());
        var output = Game.Run("click " + Menu + "settingButton", "pause", "resume", "quit");
        Assert.Equal(new[] { "Umeng: event ClickSettingsBtn", "Umeng: pause", "Umeng: resume", "Umeng: kill process" },
            output.Split('\n').Where(l => l.StartsWith("Umeng")).Select(l => l.Trim()));
    }

    [Fact]
    public void LogsGoToTheConsoleOrOnAndroidToTheDebugFile()
    {
        // Without android the log text with "地址" goes to the console and no debug.log is written;
        // with android it goes to debug.log in the data folder, followed by the folder path.
        Assert.Contains("地址", Game.Start());
        Assert.False(File.Exists(Game.DataFolder + "/debug.log"));

        Assert.DoesNotContain("地址", Game.Start(android: true));
        Assert.Contains("地址" + Game.DataFolder, File.ReadAllText(Game.DataFolder + "/debug.log"));
    }

    [Fact]
    public void TheFpsLabelShowsAndSparksFollowTheParticles()
    {
        Game.Run("frames 40");
        // After 40 frames the label that GameController draws reads "FPS: " and a number from 55
        // to 65.
        var label = GUI.labels.Single(l => l.owner == Game.Find("GameController")).text;
        Assert.InRange(float.Parse(label.Substring("FPS: ".Length)), 55, 65);

        var effect = Game.Find("portalParticle").transform;
        // The portal particle system has 4 spark children; the second sits at the second
        // particle's position and the fourth is active.
        Assert.Equal(4, effect.childCount);
        Assert.True(effect.GetChild(1).localPosition == effect.GetComponent<ParticleSystem>().particles[1].position);
        Assert.True(effect.GetChild(3).gameObject.activeSelf);
    }

    [Fact]
    public void UIManagerShowsAScreenWithItsControllerAndRemovesScreens()
    {
        // Registers a minimal levelChooseList prefab so that showUI builds it under Canvas and
        // returns its levelChooseList_UICtrl.
        var prefab = new GameObject("prefab");
        new GameObject("LevelChooseList").transform.SetParent(prefab.transform);
        new GameObject("home").transform.SetParent(prefab.transform.Find("LevelChooseList"));
        Resources.Register("Prefabs/UI/levelChooseList", prefab);
        var ui = UnitySingleton<UIManager>.Instance;

        var ctrl = ui.showUI("levelChooseList");
        Assert.IsType<levelChooseList_UICtrl>(ctrl);
        Assert.Same(ctrl.gameObject, Game.Find("Canvas/levelChooseList"));
        float slid = 0;
        // A value set on the Slider at that path under the screen reaches the listener.
        ui.addSlideListener(ctrl, "LevelChooseList/home", value => slid = value);
        Game.Get<Slider>("Canvas/levelChooseList/LevelChooseList/home").value = 0.7f;
        Assert.Equal(0.7f, slid);

        // "tongguan" gives a null controller yet still shows under Canvas in the child list, and
        // removeUI and removeAll take effect only after Engine.FlushDestroys.
        Assert.Null(ui.showUI("tongguan"));
        ui.removeUI("levelChooseList");
        Engine.FlushDestroys();
        Assert.Equal(new[] { "mainUI", "InGameUI", "pauseBG", "tutorialText", "tongguan" }, Children("Canvas"));
        ui.removeAll();
        Engine.FlushDestroys();
        Assert.Empty(Children("Canvas"));
    }
}
