/*
 * Runs the level-complete panel and the on-screen joystick. The panel is hidden by moving it to x
 * = 5000 and shown by moving it to the origin. On showCompleteUI it displays the completion time
 * and grows the earned fish from scale 0 in Update. The replay, next and home buttons restart,
 * advance or leave the level, and each closes the panel; the joystick follows the start, pause,
 * resume and main-menu events.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class gameUI_UICtrl : UICtrl
{
    /// <summary>
    /// True while the fish grow animation runs in Update.
    /// </summary>
    bool showingFish;
    /// <summary>
    /// Current fish scale during the animation, reset to zero when it ends.
    /// </summary>
    Vector3 vector3 = Vector3.zero;
    Transform[] fishes;
    int showFishNum;
    float totalTime;
    void Awake()
    {
        base.Awake();
    }
    void Start()
    {
        // Must run before closeUI, because closeUI hides the fish through the array filled here.
        showFish();
        closeUI();
        addButtonInMenu();
        Singleton<EventManager>.Instance.addListener("showCompleteUI", showCompleteUI);
        Singleton<EventManager>.Instance.addListener("startGameLevel", showJoystickInLevel);
        Singleton<EventManager>.Instance.addListener("pauseGameRecover", showJoystickInLevel);
        Singleton<EventManager>.Instance.addListener("pauseGame", hideJoystickInLevel);
        Singleton<EventManager>.Instance.addListener("showMainUI", showMainUI);
    }
    private void addButtonInMenu()
    {
        UnitySingleton<UIManager>.Instance.addButtonListener(this, "completeUI/bg/menu/replay", replayCurrentLevel);
        UnitySingleton<UIManager>.Instance.addButtonListener(this, "completeUI/bg/menu/nextLevel", playNextLevel);
        UnitySingleton<UIManager>.Instance.addButtonListener(this, "completeUI/bg/menu/home", returnHome);
    }
    private void returnHome()
    {
        UnitySingleton<GameManagerClass>.Instance.destoryCurrentLevel();
        closeUI();
        Singleton<EventManager>.Instance.dispatchEvent("showMainUI", null);
    }
    private void replayCurrentLevel()
    {
        GameObject level = GameObject.FindGameObjectWithTag("level");
        Singleton<EventManager>.Instance.dispatchEvent("startGameLevel", null);
        Singleton<EventManager>.Instance.dispatchEvent("changeLevelInitParticle", level);
        level = null;
        Singleton<timeInEachLevel>.Instance.init();//死亡次数归零
        closeUI();
    }
    private void playNextLevel()
    {
        // The coroutine runs up to its first yield before closeUI, so the current level is already
        // destroyed and the next one loaded by then.
        StartCoroutine(enterNextLevel());
        closeUI();
    }
    private void closeUI()
    {
        view["completeUI"].transform.localPosition = new Vector3(5000, 0, 0);
        view["maskBg"].transform.localPosition = new Vector3(5000, 0, 0);
        hideFish();
        UnitySingleton<SoundsManager>.Instance.playGameEffect("click02");
    }
    private void showCompleteUI(string eventName, object data)//继续下一关的按钮在关卡总界面update之后才创建
    {
        UnitySingleton<SoundsManager>.Instance.playGameEffect("levelClear01");
        showingFish = true;
        // `data` must be a levelData; its fishCount is how many fish animate.
        showFishNum = ((levelData)data).fishCount;
        view["completeUI"].transform.localPosition = Vector3.zero;
        view["maskBg"].transform.localPosition = Vector3.zero;
        view["joyStick_ui"].gameObject.SetActive(false);
        TMP_Text time = view["completeUI/bg/time/showtime"].GetComponent<TMP_Text>();
        var completedLevel = (levelData)data;
        // Two decimals, for example 8.5 becomes " 8.50 s".
        time.text = " " + completedLevel.CompleteTime.ToString("f2")+" s";
    }
    private void showJoystickInLevel(string eventName, object data)
    {
        if (!view["joyStick_ui"].gameObject.active)
        {
            view["joyStick_ui"].gameObject.SetActive(true);
        }
    }
    private void hideJoystickInLevel(string eventName, object data)
    {
        if (view["joyStick_ui"].gameObject.active)
        {
            view["joyStick_ui"].gameObject.SetActive(false);
        }
    }
    private void showMainUI(string eventName, object data)
    {
        if (view["joyStick_ui"].gameObject.active)
        {
            view["joyStick_ui"].gameObject.SetActive(false);
        }
    }
    void Update()
    {
        if(showingFish)
        {
            totalTime += Time.deltaTime;
            if (totalTime < 2f)
            {
                // The scale grows by 2 per second on each axis. It passes 1.3 after about 0.65 s,
                // then snaps to 1 and stops.
                float offsetPerSecond = 2f * Time.deltaTime;
                vector3.x += offsetPerSecond;
                vector3.y += offsetPerSecond;
                vector3.z += offsetPerSecond;
                if (vector3.x > 1.3f)
                {
                    showingFish = false;
                    totalTime = 0;
                    vector3 = Vector3.zero;
                    // Only the first showFishNum entries animate; the rest stay at scale 0 from
                    // hideFish.
                    for (int i = 0; i < showFishNum; i++)
                    {
                        fishes[i].localScale = Vector3.one;
                    }
                    return;
                }
                for (int i = 0; i < showFishNum; i++)
                {
                    fishes[i].localScale = vector3;
                }
            }
        }
    }
    void showFish()
    {
        // Order fish1, fish3, fish2 matches the fish pattern on level cells: 1 shows fish1, 2 adds
        // fish3, 3 adds fish2.
        fishes = new Transform[3];
        fishes[0] = view["completeUI/bg/showpoint/fishNode1/fish1"].transform;
        fishes[1] = view["completeUI/bg/showpoint/fishNode3/fish3"].transform;
        fishes[2] = view["completeUI/bg/showpoint/fishNode2/fish2"].transform;
    }
    void hideFish()
    {
        for (int i = 0; i < 3; i++)
        {
            fishes[i].localScale = Vector3.zero;
        }
    }
    IEnumerator enterNextLevel()
    {
        // destoryCurrentLevel's return value is the number passed to loadLevel as the next level.
        int levelNum=UnitySingleton<GameManagerClass>.Instance.destoryCurrentLevel();
        GameObject level = UnitySingleton<GameManagerClass>.Instance.loadLevel(levelNum);
        // A null level means there is no next one. A finish prefab is shown and scaled, then after
        // 5 seconds the main menu returns and it is destroyed.
        if (level == null)
        {
                Debugger.LogError("最后一关了");
                GameObject go = ResourcesManager.loadUIPrefab("tongguan", false);
                go = Instantiate(go);
                go.transform.position = new Vector3(10, -7.5f);
                go.transform.localScale = new Vector3(12, 10, 1);
                StartCoroutine(jump2MainUI(go));
        }
        else
        {
            Singleton<EventManager>.Instance.dispatchEvent("changeLevelInitParticle", level);
            yield return null;//必须等地图加载完毕之后才能进入下一关
            Singleton<EventManager>.Instance.dispatchEvent("startGameLevel", null);
            yield return null;//这句话是为了修复草丛集没集满就显示成集满的情况
        }
    }
    IEnumerator jump2MainUI(GameObject go)
    {
            yield return new WaitForSeconds(5);
            Singleton<EventManager>.Instance.dispatchEvent("showMainUI", null);
            Destroy(go);
    }

}
