/*
 * Runs the in-level side panel: the hearts that track deaths and the best time for the current
 * level. Start sizes the panel from the screen width and collects the heart images. It then
 * listens for die and startGameLevel, and starting a level also refreshes the hearts.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class inGameLevelUI : MonoBehaviour
{
    public Sprite[] sprites;
    Transform[] hearts;
   
    void Start()
    {
        RectTransform rectTransform=transform.GetComponent<RectTransform>();
        // Integer halving of the width, for example 1920 gives 960 - 480 = 480, then a panel width
        // of 240.
        float leftRightOffset=Screen.width/2-480;
        rectTransform.sizeDelta=new Vector2(leftRightOffset*0.5f,400);
        rectTransform.position=new Vector3(20,0,0);
        int childs = transform.Find("Hearts").childCount;
        hearts = new Transform[childs];
        for (int i = 0; i < childs; i++)
        {
            hearts[i] = transform.Find("Hearts").GetChild(i);
        }
        Singleton<EventManager>.Instance.addListener("die",updateCatData);
        Singleton<EventManager>.Instance.addListener("startGameLevel", showBestTime);
    }

    private void showBestTime(string eventName, object udata)
    {
        playerData pd = gameData.loadData();
        // "level3" gives 3, stored at index 2 of levelDataList.
        int level =int.Parse(GameObject.FindGameObjectWithTag("level").name.Substring(5));
        float bestTime = pd.levelDataList[level-1].CompleteTime;
        transform.Find("BestTimeNode/bestTime").GetComponent<TMP_Text>().text = bestTime.ToString("f2")+"s";
        updateCatData("",null);
    }

    private void updateCatData(string eventName, object data)
    {
        // Count 0 resets the last three hearts to sprites[0]. Counts 1 to 3 each mark one more
        // heart from the end with sprites[1], and higher counts change nothing. At least three
        // hearts are needed.
        switch (Singleton<timeInEachLevel>.Instance.DieCount)
        {
            case 0:
                hearts[hearts.Length - 1].GetComponent<Image>().sprite = sprites[0];
                hearts[hearts.Length - 2].GetComponent<Image>().sprite = sprites[0];
                hearts[hearts.Length - 3].GetComponent<Image>().sprite = sprites[0];
                break;
            case 1:
                hearts[ hearts.Length - 1].GetComponent<Image>().sprite = sprites[1];
                break;
            case 2:
                hearts[hearts.Length - 2].GetComponent<Image>().sprite = sprites[1];
                break;
            case 3:
                hearts[hearts.Length - 3].GetComponent<Image>().sprite = sprites[1];
                break;
        }
    }

}
