/*
 * Builds the paged level-choose grid: one toggle per page under levelPage, and up to 15 pooled
 * level cells per page under LevelContent. On showLevelChooseUI it reloads the player data, works
 * out how many pages reachedLevel needs and adds any missing page toggles. Turning a toggle on
 * returns the shown cells to the pool and fills the page with its levels and fish counts.
 * `currentPageIndex` stops a rebuild when the page chosen is already shown. Ten quick taps through
 * addZuobiqiSettings open a hidden panel that sets level data directly and resets the page
 * toggles.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScrollListen : MonoBehaviour
{
    public GameObject levelChooseCell;
    public GameObject pageCell;
    Transform levelCellParentTransform;
    /// <summary>
    /// Number of full 15-level pages; the page with this index holds the remainder.
    /// </summary>
    int totalPageNum;
    List<Toggle> toggles;
    int currentPageIndex;
    playerData pd;
    /// <summary>
    /// Tap counter for addZuobiqiSettings, reset every 300 frames by Update.
    /// </summary>
    int zuobiqiCount;
    void createLevelCell(int i,int fishCount=0)
    {
        // Cells come from the pool that Start fills with 15 copies of levelChooseCell, enough for
        // one page.
        GameObject gameObject = Singleton<ObjectsPoolManager>.Instance.getObjectInPool();
        // ChooseLevel reads the level number back from this "level{i}" name.
        gameObject.name = string.Format("level{0}", i);
        // Fish pattern: 1 shows fish1, 2 shows fish1 and fish3, 3 shows all three. Any other count
        // shows none.
        switch (fishCount)
        {
            case 0:
                break;
            case 1:
                gameObject.transform.Find("showpoint/fishNode1/fish1").gameObject.SetActive(true);
                break;
            case 2:
                gameObject.transform.Find("showpoint/fishNode1/fish1").gameObject.SetActive(true);
                gameObject.transform.Find("showpoint/fishNode3/fish3").gameObject.SetActive(true);
                break;
            case 3:
                gameObject.transform.Find("showpoint/fishNode1/fish1").gameObject.SetActive(true);
                gameObject.transform.Find("showpoint/fishNode2/fish2").gameObject.SetActive(true);
                gameObject.transform.Find("showpoint/fishNode3/fish3").gameObject.SetActive(true);
                break;
        }
        gameObject.transform.Find("title/text_Complete").GetComponent<TMP_Text>().text = i.ToString();
        //初始化为子类，初始化位置
        gameObject.transform.SetParent(levelCellParentTransform);
        gameObject.transform.localScale = Vector3.one * 1.5f;
        Vector3 v3 = gameObject.transform.position;//这里必须先获取gameObject.transform.position，因为因为布局的原因它一旦初始化到parent下面就不是为0了。
        v3.z = 0;
        // The world position, with z forced to 0, becomes the local position under the new parent.
        gameObject.transform.localPosition = v3;
    }
    /// <summary>
    /// Same fish pattern as createLevelCell, applied to an existing cell; it only switches fish on.
    /// </summary>
    void updateFish(Transform levelCell,int fishCount)
    {
        switch (fishCount)
        {
            case 0:
                break;
            case 1:
                levelCell.transform.Find("showpoint/fishNode1/fish1").gameObject.SetActive(true);
                break;
            case 2:
                levelCell.transform.Find("showpoint/fishNode1/fish1").gameObject.SetActive(true);
                levelCell.transform.Find("showpoint/fishNode3/fish3").gameObject.SetActive(true);
                break;
            case 3:
                levelCell.transform.Find("showpoint/fishNode1/fish1").gameObject.SetActive(true);
                levelCell.transform.Find("showpoint/fishNode2/fish2").gameObject.SetActive(true);
                levelCell.transform.Find("showpoint/fishNode3/fish3").gameObject.SetActive(true);
                break;
        }
    }
    void OnEnable()
    {
        // With -1 the first toggle turned on after enabling never matches the current index, so
        // the page is always rebuilt.
        currentPageIndex = -1;
    } 
    void Start()
    {
        levelCellParentTransform = transform.Find("LevelContent");
        Singleton<EventManager>.Instance.addListener("showLevelChooseUI", updateLevelData);
        Singleton<ObjectsPoolManager>.Instance.initPool(levelChooseCell, 15);
        toggles = new List<Toggle>();
    }
    public void addZuobiqiSettings()
    {
        zuobiqiCount++;
        // Fires only on exactly the tenth tap, and the taps must fall inside one 300-frame window
        // between Update's resets.
        if (zuobiqiCount == 10)
        {
            GameObject zuobi = transform.Find("zuobiqi").GetChild(0).gameObject;
            zuobi.SetActive(true);
            // The count starts again at zero, so a later tenth tap would add the listener again.
            zuobi.transform.GetChild(1).GetComponent<Button>().onClick.RemoveAllListeners();
            zuobi.transform.GetChild(1).GetComponent<Button>().onClick.AddListener(delegate ()
            {
                // The typed number sets the count: levels 1 to count-1 get 3 fish and time 1.
                // Non-numeric text counts as 0, so nothing is unlocked.
                int.TryParse(zuobi.transform.GetChild(0).Find("Text").GetComponent<Text>().text, out int levelCount);
                for (int i = 1; i < levelCount; i++)
                {
                    gameData.updateLevelData(i, 3, 1f);
                }
                zuobi.SetActive(false);
                UnitySingleton<GameManagerClass>.Instance.coming = true;
                //默认有15关以上则不清空订阅者列表，所以恢复出厂设置后需要清空一下，要不然会有bug
                for (int i = 0, j = toggles.Count; i < j; i++)
                {
                    toggles.RemoveAt(0);
                    Destroy(transform.parent.Find("levelPage").GetChild(i).gameObject);
                }
                // Going back to the main menu leaves `coming` set, so the next level-list opening
                // takes the rebuild branch in updateLevelData.
                Singleton<EventManager>.Instance.dispatchEvent("showMainUI", null);
            });
        }
    }
    private void updateLevelData(string eventName, object data)
    {
        pd = gameData.loadData();
        int reachedLevel = pd.reachedLevel;
        // Whole pages of 15: reachedLevel 7 gives 0, 32 gives 2, 30 gives 2.
        int pageNumPlus1 = (reachedLevel / 15) ; 
        totalPageNum = pageNumPlus1;
        // First opening with fewer than 15 levels reached builds the single page 0.
        if (pageNumPlus1 == 0 && toggles.Count == 0)
        {
            checkAndUpdatePageIcon(0);//对于小于15关的需要去充数
            UnitySingleton<GameManagerClass>.Instance.coming = false;
        }
        else if (pageNumPlus1 + 1 > toggles.Count&& reachedLevel % 15 != 0)
        {
            checkAndUpdatePageIcon(pageNumPlus1);//对于小于15关的需要去充数
            UnitySingleton<GameManagerClass>.Instance.coming = false;
        }
        else if (UnitySingleton<GameManagerClass>.Instance.coming && reachedLevel % 15 == 0)
        {
            checkAndUpdatePageIcon(pageNumPlus1 - 1);
            UnitySingleton<GameManagerClass>.Instance.coming = false;
        }
        else
        {
            // Flipping the last toggle off and on fires its listener; the page is rebuilt only if
            // the selected index differs from currentPageIndex.
            Toggle toggle = toggles[toggles.Count - 1];
            toggle.isOn = false;
            toggle.isOn = true;
        }

        GameObject zuobiqi = GameObject.FindGameObjectWithTag("zuobiqi");//左右齐是通过关卡界面来开启的，并不能正常关闭
        if (zuobiqi != null)
        {
            zuobiqi.SetActive(false);
            Debugger.Log("关掉了");
        }
        zuobiqi = null;
    }
    private void updateLevelPage(int pageNum)
    {
        int levelCount;
        // For reachedLevel 32 (totalPageNum 2), pages 0 and 1 get 15 cells and page 2 gets 32 % 15
        // = 2 cells, levels 31 and 32.
        if (pageNum < totalPageNum)
        {
            levelCount=15;
        }
        else
        {
            levelCount = pd.reachedLevel % 15;
        }
        // Turns the page number into the offset of its first level: page 2 starts at 30, so cells
        // are levels 31 onward.
        pageNum *= 15;
        int singleLevelCount;
        for (int i = 0; i < levelCount; i++)
        {
            createLevelCell(pageNum + i + 1, 0);//默认是没有得到过金币的
        }
        singleLevelCount = levelCellParentTransform.childCount;
        for (int  i = 0;  i < singleLevelCount; i++)
        {
            // Child i shows level offset + i + 1, whose data sits at zero-based index offset + i.
            updateFish(transform.Find("LevelContent").GetChild(i),pd.levelDataList[pageNum+i].fishCount);
        }
    }
    // 左并右齐需要把新增的场景和pd的reachedlevel一起加进去，会多几关
    private void checkAndUpdatePageIcon(int pageNum)
    {
        int firstPageIndex = pageNum;
        int minIndex = 0;
        // Adds one toggle per page, counting pageNum down to 0, while the names count up from
        // page1. Without coming, it stops at the first page that had a toggle before this call.
        while (pageNum >= 0)
        {
            if (!UnitySingleton<GameManagerClass>.Instance.coming)
            {
                if (pageNum < toggles.Count - minIndex) break;//对于订阅者有的就不再订阅了，必须是update的时候才会运行这句话
            }
            GameObject pageIcon = Instantiate(pageCell);
            pageIcon.name = string.Format("page{0}",minIndex+1);
            pageIcon.transform.parent = transform.parent.Find("levelPage");
            Vector3 v3 = pageIcon.transform.localPosition;
            v3.z = 0;
            pageIcon.transform.localPosition = v3;
            pageIcon.transform.localScale = Vector3.one;
            Toggle toggle = pageIcon.GetComponent<Toggle>();
            toggle.group = pageIcon.transform.parent.GetComponent<ToggleGroup>();
            toggle.onValueChanged.AddListener(delegate (bool boo)
            {
                // Only the toggle being turned on acts. It picks the first toggle that is on, then
                // rebuilds if that differs from the page shown.
                if (boo)
                {
                    for (int i = 0; i < toggles.Count; i++)
                    {
                        if (toggles[i].isOn)
                        {
                            if (i != currentPageIndex)
                            {
                                currentPageIndex = i;
                                // The child count is read once, and child 0 is handed to the pool
                                // on each pass.
                                for (int l = 0, m = transform.Find("LevelContent").childCount; l < m; l++)
                                {
                                    Singleton<ObjectsPoolManager>.Instance.addToObjectsPool(transform.Find("LevelContent").GetChild(0).gameObject);
                                }
                                updateLevelPage(i);
                                break;
                            }
                        }
                    }
                }
            }
            );
            toggles.Add(toggle);
            pageNum--;
            minIndex++;
        }
        // Turning this toggle on fires its listener, so the chosen page is built before
        // currentPageIndex is set here.
        transform.parent.Find("levelPage").GetChild(firstPageIndex).GetComponent<Toggle>().isOn = true;
        currentPageIndex = firstPageIndex;
    }
    void Update()
    {
        // Every 300th frame the tap counter for addZuobiqiSettings goes back to zero.
        if (Time.frameCount % 300 == 0)//左右齐逻辑需要
        {
            zuobiqiCount = 0;
        }
    }
}
