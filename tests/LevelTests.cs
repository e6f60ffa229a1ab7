/*
 * Plays levels one and two of the game through typed Player commands and checks the scene
 * afterwards: where the cat stands, its state and facing, hearts, fish counts, saved records, and
 * the pause and complete screens. Small helpers compose the commands: Open reaches a level through
 * the menu, Hold and Let hold and end a touch, Jump taps the on-screen jump button, and Until
 * steps single frames until a condition holds. Checks read objects by scene path, so renaming a
 * node in the scene breaks them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SuperTiled2Unity;
using TMPro;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Xunit;

/// <summary>Playing a level, through the scene as the stand-in Player builds it, with typed commands.</summary>
public class LevelTests
{
    /// <summary>
    /// Path prefixes that are joined with child names; Objects follows a level root name such as
    /// "level1", while the others start at scene roots.
    /// </summary>
    const string Objects = "/Grid/objects/";
    const string Hearts = "Canvas/InGameUI/levelInfo/Hearts/";
    const string Complete = "gameUI/completeUI/bg/";
    const string Pause = "Canvas/pauseBG/settingsPanel/";

    /// <summary>
    /// xUnit builds a new instance for each test, so each test runs against a freshly started game
    /// with its own temporary data folder and cleared statics.
    /// </summary>
    public LevelTests() => Game.Start();

    static cat_controller Cat => UnitySingleton<cat_controller>.Instance;
    static Vector3 CatAt => Cat.catTransform.position;
    /// <summary>
    /// Deaths are counted by the level timer singleton, which Game.ClearStatics drops between
    /// tests, so each test starts from zero.
    /// </summary>
    static int Deaths => Singleton<timeInEachLevel>.Instance.DieCount;
    /// <summary>
    /// One "frames" command carries the whole count, so nothing is checked between those frames;
    /// Until is the helper for stepping with a check.
    /// </summary>
    static void Frames(int count) => Game.Run("frames " + count);

    static string Open(int level)
    {
        // Level 1 needs no save; a higher level first saves progress built from the level number,
        // with one empty levelData for each level from 1 up to it, so its cell exists to click.
        // For example Open(2) saves entries for levels 1 and 2. The last 45 frames let the level
        // load before the test acts.
        if (level > 1) gameData.saveData(new playerData(level, 0, 0) { levelDataList = Enumerable.Range(1, level).Select(n => new levelData { levelNum = n }).ToList() });
        return Game.Run("click Canvas/mainUI/mainMenu/playButton", $"click levelChooseList/LevelChooseList/levelList/LevelContent/level{level}/levelCell", "frames 45");
    }
    /// <summary>
    /// Begins a touch at (300, 300), waits a frame, then moves it by (dx, dy) and leaves it held
    /// until Let; with dx 100 the cat walks right, with -100 left.
    /// </summary>
    static void Hold(int dx, int dy) => Game.Run("touch began 300 300", "frames 1", $"touch moved {300 + dx} {300 + dy}");
    static void Let() => Game.Run("touch ended 300 300", "frames 1");
    /// <summary>
    /// Holds the jump button for one frame, so the press is seen by a frame before release.
    /// </summary>
    static void Jump() => Game.Run("press gameUI/joyStick_ui/jump", "frames 1", "release gameUI/joyStick_ui/jump");
    static void Until(Func<bool> done, int most = 600)
    {
        // Checks done before each step and runs at most the given number of frames, then fails the
        // test if done is still false; for example, with most 30 it gives up after 30 frames.
        for (int i = 0; i < most && !done(); i++) Frames(1);
        Assert.True(done());
    }
    static void WalkRightTo(float x)
    {
        // The cat can pass x by what it moves in the last frame and in the one frame Let runs
        // after the release.
        Hold(100, 0);
        Until(() => CatAt.x >= x);
        Let();
    }
    static void WalkToThePortal()
    {
        // Walks right until the state is Complete, then waits 60 frames so the complete screen is
        // up before tests click its buttons.
        Hold(100, 0);
        Until(() => Cat.catState == cat_controller.eState.Complete);
        Let();
        Frames(60);
    }
    /// <summary>
    /// Moves an object in world space. Because trigger enter fires only for pairs that begin to
    /// overlap, moving an object away for a frame and back gives a new enter.
    /// </summary>
    static void Place(string path, Vector3 at) => Game.Find(path).transform.position = at;

    [Fact]
    public void ALevelStartsAtItsPositionFacingAndLightWithItsNameBestTimeAndHearts()
    {
        gameData.saveData(new playerData(1, 2, 9.25f));
        Open(1);
        // The exact start position that later tests compare after a respawn or replay.
        Assert.True(CatAt == new Vector3(3, -13.999f, 0));
        Assert.Equal(0.8f, Game.Get<Light2D>("GlobalLight2D").intensity);
        Assert.Equal("level1", Game.Get<TMP_Text>("Canvas/InGameUI/LevelText/level1").text);
        // The best time 9.25 from the save shows with an "s" appended.
        Assert.Equal("9.25s", Game.Get<TMP_Text>("Canvas/InGameUI/levelInfo/BestTimeNode/bestTime").text);
        Assert.Equal("heart", Game.Get<Image>(Hearts + "heart1").sprite.name);
        Assert.True(Game.Find("portalParticle").transform.position == new Vector3(25, -13.8f, 0));
        Assert.True(Game.Find("gameUI/joyStick_ui").activeInHierarchy);
        Assert.Equal(cat_controller.eState.WaitingForInput, Cat.catState);
        // Sixty frames count as about one second of level time, so the timer reads between 1.0 and
        // 1.1.
        Frames(60);
        var timer = Singleton<timeInEachLevel>.Instance;
        timer.finishCountTime();
        Assert.InRange(timer.returnCountTime(), 1.0f, 1.1f);

        // Pause, then home, leaves the level, so the next Open starts from the main menu again.
        Game.Run("click Canvas/InGameUI/inGamingSettings", "frames 2", "click " + Pause + "home");
        Open(2);
        Assert.True(CatAt == new Vector3(2, -13.999f, 0));
        // Level 2 starts with the cat facing left, a negative x scale.
        Assert.Equal(-1, Cat.catTransform.localScale.x);
        Assert.Equal(0.6f, Game.Get<Light2D>("GlobalLight2D").intensity);

        Game.Run("click Canvas/InGameUI/inGamingSettings", "frames 2", "click " + Pause + "home");
        // Strips every custom property of the level2 prefab except catInitPos, so the second open
        // shows the start position still comes through when the other properties are missing.
        Resources.Load<GameObject>("Prefabs/Level/level2").GetComponent<SuperCustomProperties>().m_Properties.RemoveAll(p => p.m_Name != "catInitPos");
        Open(2);
        Assert.True(CatAt == new Vector3(2, -13.999f, 0));
    }

    [Fact]
    public void TheCatWalksBothWaysJumpsAndLands()
    {
        Open(1);
        Hold(100, 0);
        Frames(15);
        // Fifteen frames of walking right from x 3 end near x 4.
        Assert.InRange(CatAt.x, 3.9f, 4.1f);
        Assert.Equal(1, Cat.catTransform.localScale.x);
        // Moving the held touch to x 200, left of where it began at 300, turns the cat to face
        // left within 5 frames.
        Game.Run("touch moved 200 300", "frames 5");
        Assert.Equal(-1, Cat.catTransform.localScale.x);
        Let();

        float start = CatAt.y;
        Jump();
        Frames(10);
        Assert.Equal(cat_controller.eState.Jumping, Cat.catState);
        Assert.True(CatAt.y > start + 1);
        Frames(60);
        Assert.Equal(cat_controller.eState.WaitingForInput, Cat.catState);
        // After landing it is back at the height it jumped from, to three decimal places.
        Assert.Equal(start, CatAt.y, 3);
    }

    [Fact]
    public void AWallMetOnFootTurnsTheCatOntoItAndItClimbsOverTheTop()
    {
        Open(1);
        // Walking left from x 3 meets the wall: after 40 frames the cat is on it facing LEFT,
        // rotated 90 degrees, at x 1.001.
        Hold(-100, 0);
        Frames(40);
        Assert.Equal(cat_controller.ePosDirection.LEFT, Cat.catPosDir);
        Assert.Equal(90, Cat.catTransform.eulerAngles.z);
        Assert.Equal(1.001f, CatAt.x, 3);

        // Holding up with y 400 climbs the wall and over its top, onto ground at y -11.999 facing
        // DOWN.
        Game.Run("touch moved 300 400", "frames 40");
        Assert.Equal(cat_controller.ePosDirection.DOWN, Cat.catPosDir);
        Assert.Equal(-11.999f, CatAt.y, 3);
    }

    [Fact]
    public void AJumpUnderTheHangingBlockClingsToItsCeilingAndWalkingOffItFalls()
    {
        Open(1);
        // Near x 6.4 the cat is under the hanging block; a jump there leaves it upside down on the
        // block's underside at y -13.001.
        WalkRightTo(6.4f);
        Jump();
        Frames(20);
        Assert.Equal(cat_controller.ePosDirection.UP, Cat.catPosDir);
        Assert.Equal(-13.001f, CatAt.y, 3);

        // Walking on along the ceiling past the block's end drops it back to the floor at y
        // -13.999, past x 7.
        Hold(100, 0);
        Until(() => Cat.catPosDir == cat_controller.ePosDirection.DOWN && Cat.catState == cat_controller.eState.WaitingForInput);
        Assert.Equal(-13.999f, CatAt.y, 3);
        Assert.True(CatAt.x > 7);
    }

    [Fact]
    public void ASecondJumpOnlyAfterWalkingOffAnEdge()
    {
        Open(1);
        // A second press 10 frames into a jump from the ground adds no height: the peak stays
        // between -12 and -11.8.
        Jump();
        Frames(10);
        Jump();
        float top = CatAt.y;
        for (int i = 0; i < 40; i++) { Frames(1); top = Math.Max(top, CatAt.y); }
        Assert.InRange(top, -12f, -11.8f);

        // Walking off the edge past x 9.9 puts the cat into the Jumping state with no press, and a
        // jump then still lifts it above -13.5 within 15 frames.
        WalkRightTo(9.9f);
        Hold(100, 0);
        Until(() => Cat.catState == cat_controller.eState.Jumping);
        Jump();
        Frames(15);
        Assert.True(CatAt.y > -13.5f);
    }

    [Fact]
    public void DirectionButtonsSetTouchControlsAxes()
    {
        Open(1);
        var touch = UnitySingleton<TouchControl>.Instance;
        // Up and left give axes (-1, 1) and swap up's sprite to its pressed one; both a release
        // and a pointer exit clear an axis, and down with right gives (1, -1).
        Game.Run("press gameUI/joyStick_ui/up", "press gameUI/joyStick_ui/left");
        Assert.Equal((-1, 1), (touch.getTouchValueInHorizontal(), touch.getTouchValueInVertical()));
        Assert.Equal("up_pressed", Game.Get<Image>("gameUI/joyStick_ui/up").sprite.name);
        Game.Run("release gameUI/joyStick_ui/up", "exit gameUI/joyStick_ui/left");
        Assert.Equal((0, 0), (touch.getTouchValueInHorizontal(), touch.getTouchValueInVertical()));
        Assert.Equal("up", Game.Get<Image>("gameUI/joyStick_ui/up").sprite.name);
        Game.Run("press gameUI/joyStick_ui/down", "press gameUI/joyStick_ui/right");
        Assert.Equal((1, -1), (touch.getTouchValueInHorizontal(), touch.getTouchValueInVertical()));
    }

    [Fact]
    public void FishArePickedUpOnceAndCountedUpToThree()
    {
        Open(1);
        // Walking to x 9 picks up two fish and deactivates fish1; the third is taken by a jump
        // near x 14.4.
        WalkRightTo(9);
        Assert.Equal(2, UnitySingleton<eachlevelData>.Instance.GetFishNum);
        Assert.False(Game.Find("level1" + Objects + "fish1").activeSelf);
        WalkRightTo(14.4f);
        Hold(100, 0);
        Jump();
        Frames(15);
        Assert.Equal(3, UnitySingleton<eachlevelData>.Instance.GetFishNum);
        // One more "eatFish" event sent by hand leaves the count at 3.
        Singleton<EventManager>.Instance.dispatchEvent("eatFish", 1);
        Assert.Equal(3, UnitySingleton<eachlevelData>.Instance.GetFishNum);
    }

    [Fact]
    public void FireKillsGreysAHeartTintsAndBlinksTheCatAndRespawnsItAtTheStart()
    {
        Open(1);
        // From about x 17.1 a running jump lands on the fire; the third heart goes grey while the
        // second stays full, so hearts are used from the right.
        WalkRightTo(17.1f);
        Hold(100, 0);
        Jump();
        Until(() => Cat.catState == cat_controller.eState.Die, 30);
        Let();
        Assert.Equal(1, Deaths);
        Assert.Equal("heart_grey", Game.Get<Image>(Hearts + "heart3").sprite.name);
        Assert.Equal("heart", Game.Get<Image>(Hearts + "heart2").sprite.name);

        var renderer = Cat.GetComponent<SpriteRenderer>();
        // Fifty-two frames after the death the cat is back at the start with its green channel at
        // 0.8; eight frames later its renderer is off for a blink, and 120 frames after that it is
        // on, green is 1 again and the cat waits for input.
        Frames(52);
        Assert.True(CatAt == new Vector3(3, -13.999f, 0));
        Assert.Equal(0.8f, renderer.color.g);
        Frames(8);
        Assert.False(renderer.enabled);
        Frames(120);
        Assert.True(renderer.enabled);
        Assert.Equal(1, renderer.color.g);
        Assert.Equal(cat_controller.eState.WaitingForInput, Cat.catState);
    }

    [Fact]
    public void ADeathWhileDeadIsNotCountedAndTheThornTintsGrey()
    {
        Open(1);
        // The thorn placed on the cat kills it once; the fire placed on it during that death adds
        // no second death.
        Place("level1" + Objects + "thorn", CatAt);
        Frames(1);
        Assert.Equal(1, Deaths);
        Place("level1" + Objects + "fire", CatAt);
        Frames(1);
        Assert.Equal(1, Deaths);
        // After the respawn delay the cat's red channel matches Color.grey, the thorn's tint,
        // unlike the fire's green-channel tint above.
        Frames(52);
        Assert.Equal(Color.grey.r, Cat.GetComponent<SpriteRenderer>().color.r);
    }

    [Fact]
    public void BatsDoNotHurtForFiveSecondsAfterADeath()
    {
        Open(1);
        const string bat = "level1" + Objects + "bat+20+23";
        // The first touch kills. Moved off to (21, -12.5), which ends the overlap so each return
        // is a new trigger enter, the bat does not hurt 241 frames later, but after 60 more, about
        // 300 in all, it kills again.
        Place(bat, CatAt);
        Frames(1);
        Assert.Equal(1, Deaths);
        Place(bat, new Vector3(21, -12.5f, 0));
        Frames(240);
        Place(bat, CatAt);
        Frames(1);
        Assert.Equal(1, Deaths);
        Place(bat, new Vector3(21, -12.5f, 0));
        Frames(60);
        Place(bat, CatAt);
        Frames(1);
        Assert.Equal(2, Deaths);
    }

    [Fact]
    public void AHidingBlockDropsTheCatWhichDiesBelowMinusTwenty()
    {
        Open(1);
        var left = new List<object>();
        // Collects every object sent with "onTheNormal"; the test expects exactly the hiding
        // block, once.
        Singleton<EventManager>.Instance.addListener("onTheNormal", (name, item) => left.Add(item));
        Hold(100, 0);
        // The cat walks onto the hiding block, flagged by onMoveItem, and stands on it at y
        // -14.999; within 200 frames the block shrinks to scale zero and the cat starts falling.
        Until(() => Cat.onMoveItem);
        Let();
        Assert.Equal(-14.999f, CatAt.y, 3);
        Until(() => Cat.catState == cat_controller.eState.Jumping, 200);
        Assert.Equal(Vector3.zero, Game.Find("level1" + Objects + "hideBlock+4+3").transform.localScale);
        Assert.Equal(new object[] { Game.Find("level1" + Objects + "hideBlock+4+3") }, left);
        // It dies once below y -20, which greys the third heart.
        Until(() => Deaths == 1, 120);
        Assert.True(CatAt.y < -20);
        Assert.Equal("heart_grey", Game.Get<Image>(Hearts + "heart3").sprite.name);
    }

    [Fact]
    public void AHidingBlockThatVanishesDuringAPauseDropsTheCatOnlyAfterIt()
    {
        Open(1);
        Hold(100, 0);
        Until(() => Cat.onMoveItem);
        Let();
        // Pauses once the block's sprite starts to fade, alpha below 1; during 40 paused frames it
        // still reaches scale zero, but the cat stays Paused at its height and only falls on the
        // first frame after continue.
        Until(() => Game.Get<SpriteRenderer>("level1" + Objects + "hideBlock+4+3/sprite").color.a < 1, 200);
        Game.Run("click Canvas/InGameUI/inGamingSettings", "frames 40");
        Assert.Equal(Vector3.zero, Game.Find("level1" + Objects + "hideBlock+4+3").transform.localScale);
        Assert.Equal(cat_controller.eState.Pause, Cat.catState);
        Assert.Equal(-14.999f, CatAt.y, 3);

        Game.Run("click " + Pause + "continue", "frames 1");
        Assert.Equal(cat_controller.eState.Jumping, Cat.catState);
        Assert.True(CatAt.y < -15.5f);
    }

    [Fact]
    public void ReachingThePortalSavesTheRecordAndShowsTheTimeAndTheFish()
    {
        Open(1);
        Hold(100, 0);
        // The tutorial text is shown up to completion and hidden once the complete screen is up.
        Until(() => Cat.catState == cat_controller.eState.Complete);
        Assert.True(Game.Find("Canvas/tutorialText").activeSelf);
        Frames(120);
        // After 120 frames the save holds reachedLevel 2 and 2 fish for level 1, and the shown
        // time is the saved one with two decimals, a leading space and " s".
        var record = gameData.loadData();
        Assert.Equal(2, record.reachedLevel);
        Assert.Equal(2, record.levelDataList[0].fishCount);
        Assert.Equal($" {record.levelDataList[0].CompleteTime:f2} s", Game.Get<TMP_Text>(Complete + "time/showtime").text);
        Assert.Equal(Vector3.zero, Game.Find("gameUI/completeUI").transform.localPosition);
        // With 2 fish, fish3 is at full scale while fish2 stays hidden at scale zero.
        Assert.Equal(Vector3.one, Game.Find(Complete + "showpoint/fishNode3/fish3").transform.localScale);
        Assert.Equal(Vector3.zero, Game.Find(Complete + "showpoint/fishNode2/fish2").transform.localScale);
        Assert.False(Game.Find("Canvas/InGameUI").activeSelf);
        Assert.False(Game.Find("Canvas/tutorialText").activeSelf);
        Assert.False(Game.Find("gameUI/joyStick_ui").activeSelf);
    }

    [Fact]
    public void APortalTouchedTwiceCompletesOnce()
    {
        Open(1);
        Hold(100, 0);
        Until(() => Cat.catState == cat_controller.eState.Complete);
        const string portal = "level1" + Objects + "portal";
        // Moving the portal 5 units off for a frame and back gives it a second trigger enter; the
        // next 90 frames must print no "LevelClear" and the saved level stays 2.
        var at = Game.Find(portal).transform.position;
        Place(portal, at + Vector3.right * 5);
        Frames(1);
        Place(portal, at);
        var output = Game.Run("frames 90");
        Assert.DoesNotContain("LevelClear", output);
        Assert.Equal(2, gameData.loadData().reachedLevel);
    }

    [Fact]
    public void TheCompleteScreenReplaysTheLevelOrGoesHome()
    {
        Open(1);
        WalkToThePortal();
        // Replay moves the complete screen off to x 5000 and resets the cat, fish1 and the fish
        // count.
        Game.Run("click " + Complete + "menu/replay", "frames 2");
        Assert.Equal(5000, Game.Find("gameUI/completeUI").transform.localPosition.x);
        Assert.True(CatAt == new Vector3(3, -13.999f, 0));
        Assert.True(Game.Find("level1" + Objects + "fish1").activeSelf);
        Assert.Equal(0, UnitySingleton<eachlevelData>.Instance.GetFishNum);

        WalkToThePortal();
        // Home removes the level, so nothing is tagged "level", shows the main menu and
        // deactivates the cat.
        Game.Run("click " + Complete + "menu/home");
        Assert.Null(GameObject.FindGameObjectWithTag("level"));
        Assert.True(Game.Find("Canvas/mainUI").activeInHierarchy);
        Assert.False(Cat.gameObject.activeSelf);
    }

    [Fact]
    public void NextLevelLoadsTheNextUntilTheEndScreenLeadsBackToTheMenu()
    {
        Open(1);
        WalkToThePortal();
        // Next level loads level2; the level label keeps its level1 path but now reads "level2",
        // and the cat starts at (2, -13.999).
        Game.Run("click " + Complete + "menu/nextLevel", "frames 2");
        Assert.Equal("level2", GameObject.FindGameObjectWithTag("level").name);
        Assert.Equal("level2", Game.Get<TMP_Text>("Canvas/InGameUI/LevelText/level1").text);
        Assert.True(CatAt == new Vector3(2, -13.999f, 0));

        Frames(45);
        WalkToThePortal();
        // After level 2 no level loads: the end screen "tongguan(Clone)" shows, and within 300
        // frames it is gone from the roots and the main menu is back.
        Game.Run("click " + Complete + "menu/nextLevel", "frames 2");
        Assert.Null(GameObject.FindGameObjectWithTag("level"));
        Assert.True(Game.Find("tongguan(Clone)").activeSelf);
        Frames(300);
        Assert.True(Game.Find("Canvas/mainUI").activeInHierarchy);
        Assert.DoesNotContain(Engine.Roots, root => root.name == "tongguan(Clone)");
    }

    [Fact]
    public void PauseStopsTimeDimsTheLevelAndContinueResumes()
    {
        Open(1);
        Frames(30);
        const string bat = "level1" + Objects + "bat+20+23";
        // Once paused, 80 frames move nothing: timeScale is 0 and the bat keeps its x.
        Game.Run("click Canvas/InGameUI/inGamingSettings", "frames 1");
        float batX = Game.Find(bat).transform.position.x;
        Frames(80);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(batX, Game.Find(bat).transform.position.x);
        // The tilemap, the objects and the cat are dimmed to alpha 0.4, the tutorial animation
        // gets sorting order -1, and the first AudioSource on GameController stops.
        Assert.Equal(0.4f, Game.Find("level1/Grid/level").GetComponent<Tilemap>().color.a);
        Assert.Equal(0.4f, Game.Get<SpriteRenderer>(bat).color.a);
        Assert.Equal(0.4f, Game.Get<SpriteRenderer>("level1" + Objects + "moveItem-15.5-17.5-1-v/tile0").color.a);
        Assert.Equal(0.4f, Cat.GetComponent<SpriteRenderer>().color.a);
        Assert.Equal(-1, Game.Get<SpriteRenderer>("level1/tutorial_Ani").sortingOrder);
        Assert.Equal(cat_controller.eState.Pause, Cat.catState);
        Assert.False(Game.Find("GameController").GetComponents<AudioSource>()[0].isPlaying);
        Assert.Equal(Vector3.zero, Game.Find(Pause.TrimEnd('/')).transform.localPosition);

        Game.Run("click " + Pause + "continue", "frames 1");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Game.Find("Canvas/pauseBG").activeSelf);
        Assert.Equal(1, Game.Find("level1/Grid/level").GetComponent<Tilemap>().color.a);
        Assert.Equal(cat_controller.eState.WaitingForInput, Cat.catState);
        Assert.True(Game.Find("GameController").GetComponents<AudioSource>()[0].isPlaying);
        Assert.True(Game.Find("gameUI/joyStick_ui").activeSelf);
        Assert.NotEqual(batX, Game.Find(bat).transform.position.x);

        Game.Run("click Canvas/InGameUI/inGamingSettings", "frames 1");
        // One frame into a second pause the panel sits at y 565, not yet at 0, where it was after
        // 80 frames.
        Assert.Equal(565, Game.Find(Pause.TrimEnd('/')).transform.localPosition.y);
    }

    [Fact]
    public void PauseReplayRestartsTheLevelAndHomeLeavesIt()
    {
        Open(1);
        WalkRightTo(5);
        Jump();
        Frames(10);
        // Pausing mid-jump and choosing replay restores timeScale 1, hides the pause screen, and
        // puts the cat back at the start, where it stays through 60 frames with no input.
        Game.Run("click Canvas/InGameUI/inGamingSettings", "frames 2", "click " + Pause + "replay", "frames 1");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Game.Find("Canvas/pauseBG").activeSelf);
        Assert.True(CatAt == new Vector3(3, -13.999f, 0));
        Assert.True(Game.Find("level1" + Objects + "fish1").activeSelf);
        Frames(60);
        Assert.True(CatAt == new Vector3(3, -13.999f, 0));

        Game.Run("click Canvas/InGameUI/inGamingSettings", "frames 2", "click " + Pause + "home");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(GameObject.FindGameObjectWithTag("level"));
        Assert.True(Game.Find("Canvas/mainUI").activeInHierarchy);
    }

    [Fact]
    public void APlatformCarriesTheCatABatPatrolsAndTheTutorialShows()
    {
        Open(1);
        Assert.True(Game.Find("Canvas/tutorialText").activeSelf);
        var bat = Game.Find("level1" + Objects + "bat+20+23").transform;
        // Twenty frames in, the bat has x scale -1, and over the next 10 its x grows.
        Frames(20);
        Assert.Equal(-1, bat.localScale.x);
        float x = bat.position.x;
        Frames(10);
        Assert.True(bat.position.x > x);

        // The route to the moving platform: left onto the wall, up over it, then left until the
        // cat is Jumping, and the touch is released so it lands on the platform.
        Hold(-100, 0);
        Frames(40);
        Game.Run("touch moved 300 400", "frames 40", "touch moved 200 300");
        Until(() => Cat.catState == cat_controller.eState.Jumping);
        Let();
        Until(() => Cat.onMoveItem);
        var platform = Game.Find("level1" + Objects + "moveItem-15.5-17.5-1-v").transform;
        // On the platform the cat becomes its child and rides along: its height changes over 30
        // frames while its gap to the platform holds to three decimals.
        Assert.Same(platform, Cat.catTransform.parent);
        float gap = CatAt.y - platform.position.y;
        float before = CatAt.y;
        Frames(30);
        Assert.NotEqual(before, CatAt.y, 2);
        Assert.Equal(gap, CatAt.y - platform.position.y, 3);

        // After a thorn death on the platform and the respawn, walking left turns the cat onto the
        // wall as at the start.
        Place("level1" + Objects + "thorn", CatAt);
        Frames(1);
        Until(() => Cat.catState == cat_controller.eState.WaitingForInput, 300);
        Hold(-100, 0);
        Frames(40);
        Assert.Equal(cat_controller.ePosDirection.LEFT, Cat.catPosDir);
    }

    [Fact]
    public void JumpsLeaveMarkersAlongThePath()
    {
        Open(1);
        Jump();
        Frames(20);
        // Markers are root objects named "cube(Clone)"; one jump leaves 100 of them, the first ten
        // at the cat's x of 3 and rising more than 1 unit from the first to the tenth.
        var markers = Engine.Roots.Where(root => root.name == "cube(Clone)").Select(cube => cube.transform.position).ToList();
        Assert.Equal(100, markers.Count);
        Assert.All(markers.Take(10), at => Assert.Equal(3, at.x));
        Assert.True(markers[0].y > -13.999f && markers[9].y > markers[0].y + 1);

        WalkRightTo(9.8f);
        // Waits for a frame count divisible by 60 before jumping off near x 9.8; that run must end
        // in one death with no "Exception" in the next 120 frames of output.
        Until(() => Time.frameCount % 60 == 0);
        Hold(100, 0);
        Jump();
        Frames(5);
        Let();
        var output = Game.Run("frames 120");
        Assert.Equal(1, Deaths);
        Assert.DoesNotContain("Exception", output);
    }
}
