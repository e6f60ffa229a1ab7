/*
 * Shows and hides the level-choose list and the coming-soon hint in response to events. Start adds
 * a home button at runtime that dispatches showMainUI, which in turn hides the list through this
 * class's own listener.
 */
using UnityEngine;
using UnityEngine.UI;

public class levelChooseList_UICtrl : UICtrl
{
    void Awake()
    {
        base.Awake();
    }
    void Start()
    {
        Singleton<EventManager>.Instance.addListener("showMainUI", hideLevelChooseUI);
        Singleton<EventManager>.Instance.addListener("showLevelChooseUI", showLevelChooseUI);
        // Starting a level hides the list, just as returning to the main menu does.
        Singleton<EventManager>.Instance.addListener("startGameLevel", hideLevelChooseUI);
        Singleton<EventManager>.Instance.addListener("comingSoon", showComingSoonUI);

        Button homeButton = view["LevelChooseList/home"].AddComponent<Button>();//Image需要有图片
        homeButton.onClick.AddListener(delegate 
        {
            Singleton<EventManager>.Instance.dispatchEvent("showMainUI", null);
        }
        );
    }
    private void showLevelChooseUI(string eventName,object data)
    {
        view["LevelChooseList"].gameObject.SetActive(true);
    }
    private void showComingSoonUI(string eventName,object data)
    {
        // The hint is only switched on here.
        transform.Find("coomingSoonHint").gameObject.SetActive(true);
    }
    private void hideLevelChooseUI(string eventName,object data)
    {
        transform.Find("LevelChooseList").gameObject.SetActive(false);
    }
    
}
