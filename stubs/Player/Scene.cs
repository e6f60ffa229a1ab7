// Stand-in for the Unity player's scene and prefabs: the objects, names, tags, layers and
// components the game's scripts look up, with blank placeholder art and sounds. Unity scenes and
// prefabs are not written as engine files; this builds them in code.
using System;
using System.Linq;
using SuperTiled2Unity;
using TMPro;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.UI;

/// <summary>
/// Builds in code the objects a Unity scene and its prefabs would hold: the menus and in-game UI,
/// the level list, the inactive cat, the light, the portal effect, the levels with their tiles,
/// fish, hazards and platforms, and placeholder sounds. Build creates everything while
/// Engine.loading holds back script messages, takes some built objects out of the scene as prefabs,
/// registers load paths, and ends with Engine.Load.
/// </summary>
public static class Scene
{
    static GameObject Add(GameObject parent, string name, params Type[] components)
    {
        var go = new GameObject(name, components);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }
    static GameObject UI(GameObject parent, string name, params Type[] components) =>
        Add(parent, name, components.Append(typeof(RectTransform)).ToArray());
    static GameObject Inactive(GameObject go) { go.SetActive(false); return go; }
    static Sprite Art(string name) => new Sprite { name = name };
    static Sprite[] TwoLooks(string name) => new[] { Art(name), Art(name + "_pressed") };
    static void Text(GameObject go, string text) => go.GetComponent<TMP_Text>().text = text;

    /// <summary>Builds the scene in the order whose Starts run before startController's, then loads it.</summary>
    public static void Build()
    {
        // Unity sends Awake and OnEnable as each component is added to an active object; here
        // Engine.loading holds those messages back until Engine.Load at the end of Build, so every
        // object exists before any script runs.
        Engine.loading = true;
        BuildCanvas();
        BuildGameUI();
        BuildLevelChooseList();
        new GameObject("rootPool").tag = "rootPool";
        var cat = Inactive(Add(Add(null, "player"), "cat_play", typeof(SpriteRenderer), typeof(Animator), typeof(BoxCollider2D), typeof(cat_controller), typeof(testDrawMoveLine)));
        cat.tag = "play";
        cat.GetComponent<cat_controller>().materials = new[] { new Material { name = "dissolve" }, new Material { name = "outline" } };
        var catBox = cat.GetComponent<BoxCollider2D>();
        catBox.offset = new Vector2(0, 0.5f);
        catBox.size = new Vector2(0.8f, 0.9f);
        // The path markers follow the cat from the cat's own object, so their Start finds the cat
        // active rather than making a second one.
        cat.GetComponent<testDrawMoveLine>().cube = Prefab(new GameObject("cube", typeof(SpriteRenderer)));
        Add(null, "GlobalLight2D", typeof(Light2D)).tag = "light2D";
        var portalEffect = Add(null, "portalParticle", typeof(ParticleSystem), typeof(initPortalParticle), typeof(AttachGameObjectsToParticles));
        var particles = portalEffect.GetComponent<ParticleSystem>();
        var main = particles.main;
        main.maxParticles = 4;
        // Unity emits and moves particles itself; here the four are placed by hand on a circle of
        // radius 0.5 at steps of 90 degrees (i = 1 gives (0, 0.5)), and this stub never moves
        // them.
        for (int i = 0; i < 4; i++)
            particles.particles.Add(new ParticleSystem.Particle { position = new Vector3((float)Math.Cos(i * Math.PI / 2) * 0.5f, (float)Math.Sin(i * Math.PI / 2) * 0.5f) });
        portalEffect.GetComponent<AttachGameObjectsToParticles>().m_Prefab = Prefab(new GameObject("spark", typeof(SpriteRenderer)));
        Add(null, "UmengLifeCycle", typeof(UmengAndroidLifeCycleCallBack));
        Add(null, "GameController", typeof(startController));

        Level(1, "3+-13.999", "1+1", "0.8", new Vector2(4.5f, -13.5f), new Vector2(8.5f, -13.5f), new Vector2(15, -12.8f));
        Level(2, "2+-13.999", "-1+1", "0.6", new Vector2(5, -13.5f), new Vector2(16, -14.5f), new Vector2(19.5f, -12.8f));
        // Unity's Resources.Load finds these among assets in Resources folders and has no Register
        // call; here each prefab and clip is put under its load path by hand.
        Resources.Register("Prefabs/UI/tongguan", new GameObject("tongguan", typeof(SpriteRenderer)));
        Resources.Register("Sounds/Bgms/BGM02", new AudioClip { name = "BGM02", length = 90 });
        foreach (var (clip, length) in new[] { ("click02", 0.2f), ("jump01", 0.4f), ("run01", 0.5f), ("fish01", 0.5f), ("gameOver01", 1.5f), ("levelComplete", 1.5f), ("levelClear01", 2f) })
            Resources.Register("Sounds/SoundEffects/" + clip, new AudioClip { name = clip, length = length });
        Engine.Load();
    }

    /// <summary>
    /// A Unity prefab is an asset outside every scene; here the object is built in the scene and
    /// then taken out, so only copies made by Instantiate get messages.
    /// </summary>
    static GameObject Prefab(GameObject go)
    {
        Engine.MakePrefab(go);
        return go;
    }

    static void BuildCanvas()
    {
        var canvas = UI(null, "Canvas", typeof(Canvas_UICtrl));
        var mainUI = UI(canvas, "mainUI");
        var menu = UI(mainUI, "mainMenu");
        var play = UI(menu, "playButton", typeof(Image), typeof(startButton));
        Text(UI(play, "start", typeof(TMP_Text)), "Play");
        play.transform.Find("start").GetComponent<TMP_Text>().colorGradientPreset = new TMP_ColorGradient { name = "startLabel" };
        UI(menu, "settingButton", typeof(Image), typeof(settingsButton));
        UI(menu, "quitButton", typeof(Image), typeof(quitButton));
        UI(mainUI, "cat", typeof(Image));
        var settings = Inactive(UI(mainUI, "settingsUI"));
        UI(UI(settings, "bgmVolumeSliderNode"), "bgmVolumeSlider", typeof(Slider));
        UI(UI(settings, "soundEffectVolumeSliderNode"), "soundEffectVolumeSlider", typeof(Slider));
        UI(UI(settings, "closeNode"), "closeButton", typeof(Image), typeof(Button));

        var inGame = UI(canvas, "InGameUI");
        UI(inGame, "inGamingSettings", typeof(Image));
        UI(UI(inGame, "LevelText"), "level1", typeof(TMP_Text));
        var levelInfo = UI(inGame, "levelInfo", typeof(inGameLevelUI));
        levelInfo.GetComponent<inGameLevelUI>().sprites = new[] { Art("heart"), Art("heart_grey") };
        var hearts = UI(levelInfo, "Hearts");
        for (int i = 1; i <= 3; i++) UI(hearts, "heart" + i, typeof(Image));
        UI(UI(levelInfo, "BestTimeNode"), "bestTime", typeof(TMP_Text));

        var pause = UI(canvas, "pauseBG", typeof(Image));
        var panel = UI(pause, "settingsPanel", typeof(Image), typeof(showInGameSettings));
        foreach (var button in new[] { "home", "replay", "continue" }) UI(panel, button, typeof(Image));
        Inactive(pause);
        Text(Inactive(UI(canvas, "tutorialText", typeof(TMP_Text))), "Drag the stick to walk, tap the button to jump");
    }

    static void BuildGameUI()
    {
        var gameUI = UI(null, "gameUI", typeof(gameUI_UICtrl));
        var bg = UI(UI(gameUI, "completeUI"), "bg", typeof(Image));
        var menu = UI(bg, "menu");
        foreach (var button in new[] { "replay", "nextLevel", "home" }) UI(menu, button, typeof(Image));
        UI(UI(bg, "time"), "showtime", typeof(TMP_Text));
        var showpoint = UI(bg, "showpoint");
        for (int i = 1; i <= 3; i++) UI(UI(showpoint, "fishNode" + i), "fish" + i, typeof(Image));
        UI(gameUI, "maskBg", typeof(Image));

        var joyStick = UI(gameUI, "joyStick_ui");
        var outC = UI(UI(UI(joyStick, "joystick", typeof(MyJoystick)), "controler"), "outC", typeof(Image));
        ((RectTransform)outC.transform).sizeDelta = new Vector2(200, 200);
        UI(outC, "insideC", typeof(Image));
        UI(joyStick, "jump", typeof(Image), typeof(checkJump)).GetComponent<checkJump>().sprites = TwoLooks("jump");
        UI(joyStick, "up", typeof(Image), typeof(checkDirection_up)).GetComponent<checkDirection_up>().sprites = TwoLooks("up");
        UI(joyStick, "down", typeof(Image), typeof(checkDirection_down)).GetComponent<checkDirection_down>().sprites = TwoLooks("down");
        UI(joyStick, "left", typeof(Image), typeof(checkDirection_left)).GetComponent<checkDirection_left>().sprites = TwoLooks("left");
        UI(joyStick, "right", typeof(Image), typeof(checkDirection_right)).GetComponent<checkDirection_right>().sprites = TwoLooks("right");
    }

    static void BuildLevelChooseList()
    {
        var root = UI(null, "levelChooseList", typeof(levelChooseList_UICtrl));
        var list = UI(root, "LevelChooseList");
        UI(list, "home", typeof(Image));
        UI(list, "levelPage", typeof(ToggleGroup));
        var levels = UI(list, "levelList", typeof(ScrollListen));
        UI(levels, "LevelContent");
        var cheat = UI(UI(levels, "zuobiqi"), "panel", typeof(Image));
        cheat.tag = "zuobiqi";
        UI(UI(cheat, "input", typeof(Image)), "Text", typeof(Text));
        UI(cheat, "confirm", typeof(Image), typeof(Button));
        var scroll = levels.GetComponent<ScrollListen>();
        UI(levels, "title", typeof(Button)).GetComponent<Button>().onClick.AddListener(scroll.addZuobiqiSettings);

        var cell = UI(null, "levelChooseCell");
        UI(cell, "levelCell", typeof(Image));
        var showpoint = UI(cell, "showpoint");
        for (int i = 1; i <= 3; i++) UI(UI(showpoint, "fishNode" + i), "fish" + i, typeof(Image));
        UI(UI(cell, "title"), "text_Complete", typeof(TMP_Text));
        scroll.levelChooseCell = Prefab(cell);
        scroll.pageCell = Prefab(UI(null, "pageCell", typeof(Image), typeof(Toggle)));
        Text(Inactive(UI(root, "coomingSoonHint", typeof(TMP_Text))), "Coming soon");
    }

    /// <summary>A box; map boxes lie on whole units, as the cat's snapping expects.</summary>
    static GameObject Box(GameObject parent, string name, string tag, float minX, float minY, float maxX, float maxY, bool trigger = true, int layer = 0)
    {
        var go = Add(parent, name, typeof(SpriteRenderer), typeof(BoxCollider2D));
        go.tag = tag;
        go.layer = layer;
        go.transform.localPosition = new Vector3((minX + maxX) / 2, (minY + maxY) / 2);
        var box = go.GetComponent<BoxCollider2D>();
        box.size = new Vector2(maxX - minX, maxY - minY);
        box.isTrigger = trigger;
        return go;
    }

    /// <summary>
    /// A level, walked from left to right. On the way: two fish on the floor and one above it, the
    /// gap over a hiding block (fall through it and the cat drops below y -20), the fire and the
    /// bat above the floor, the portal. Off the way: to the left a wall, beyond it the pit with the
    /// moving platform and beyond that the boundary; above the floor a hanging block with a wall,
    /// a ceiling and a thorn on its top.
    /// </summary>
    static void Level(int number, string start, string face, string light, params Vector2[] fish)
    {
        var level = Add(null, "level" + number, typeof(SuperCustomProperties));
        level.tag = "level";
        level.GetComponent<SuperCustomProperties>().m_Properties.AddRange(new[] {
            new CustomProperty { m_Name = "catInitPos", m_Value = start },
            new CustomProperty { m_Name = "face", m_Value = face },
            new CustomProperty { m_Name = "light", m_Value = light } });
        var grid = Add(level, "Grid");
        var map = Add(grid, "level", typeof(UnityEngine.Tilemaps.Tilemap));
        int mapLayer = LayerMask.NameToLayer("map");
        Box(map, "floorLeft", "Untagged", 0, -20, 10, -14, false, mapLayer);
        Box(map, "wall", "Untagged", 0, -14, 1, -12, false, mapLayer);
        Box(map, "floorRight", "Untagged", 12, -16, 27, -15, false, mapLayer);
        Box(map, "hangingBlock", "Untagged", 6, -13, 7, -11, false, mapLayer);
        var objects = Add(grid, "objects");
        var portal = Box(objects, "portal", "portal", 24.5f, -15, 25.5f, -13);
        portal.GetComponent<BoxCollider2D>().offset = new Vector2(0, 0.2f);
        for (int i = 0; i < fish.Length; i++)
        {
            var f = Box(objects, "fish" + (i + 1), "fish", fish[i].x - 0.3f, fish[i].y - 0.3f, fish[i].x + 0.3f, fish[i].y + 0.3f);
            f.AddComponent<fishItem>();
        }
        Box(objects, "thorn", "thorn", 6.5f, -11, 7, -10.6f);
        Box(objects, "fire", "fire", 17.5f, -13, 18.5f, -12);
        Box(objects, "bat+20+23", "bat", 21.1f, -12.8f, 21.9f, -12.2f).AddComponent<batControler>();
        Box(objects, "boundary", "boundary", -12, -22, -5, -18);
        // Platform names give their bounds as the scripts parse them: the moving one goes up and
        // down with its top between -15 and -17; the hiding one first hides after 4 s, then every 3 s.
        var platform = Box(objects, "moveItem-15.5-17.5-1-v", "moveItem", -5, -16, 0, -15, false, mapLayer);
        platform.AddComponent<moveItemControl>();
        for (int i = 0; i < 5; i++) Add(platform, "tile" + i, typeof(SpriteRenderer)).transform.localPosition = new Vector3(i - 2, 0);
        var hiding = Box(objects, "hideBlock+4+3", "moveItem", 11, -16, 12, -15, false, mapLayer);
        hiding.AddComponent<hideBlockItem>();
        Add(hiding, "sprite", typeof(SpriteRenderer));
        if (number == 1)
        {
            level.AddComponent<level1_tutorial>();
            Add(level, "tutorial_Ani", typeof(SpriteRenderer)).transform.localPosition = new Vector3(3, -11);
        }
        Resources.Register("Prefabs/Level/level" + number, level);
    }
}
