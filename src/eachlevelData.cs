/*
 * Counts the fish taken in the current level, up to 3, and holds the cat's start position and
 * facing, which the level loader writes. Each eatFish event adds one, and startGameLevel recounts
 * from the fish objects that are still active.
 */
using UnityEngine;

public class eachlevelData :UnitySingleton<eachlevelData>{
    //没获得鱼数量 0
    // 1 - 1
    // 2 - 2
    // 3 - 3
    private int fishNum = 0;
    public int GetFishNum => fishNum;
    public Vector2 catInit;
    public Vector3 catFaceDir;
    void Start()
    {
        Singleton<EventManager>.Instance.addListener("eatFish", fishPlus);
        Singleton<EventManager>.Instance.addListener("startGameLevel", init);
        catFaceDir = Vector3.one;
    }
    private void fishPlus(string eventName, object data) {
        if (fishNum<3)
        {
            ++fishNum;
        }
    }
    public void init(string eventName, object data) {
        // Only active tagged objects are found, so hidden fish count as taken. One fish left gives
        // 2, and three or more give 0.
        switch (GameObject.FindGameObjectsWithTag("fish").Length)
        {
            case 0:
                fishNum = 3;
                break;
            case 1:
                fishNum = 2; break;
            case 2:
                fishNum = 1; break;
            default:
                fishNum = 0;
                break;
        }
    }
        
}
