/*
 * A fish that, on first contact with an object tagged play, raises eatFish, plays its sound and
 * hides itself. startGameLevel shows the fish again and makes eachlevelData recount.
 */
using UnityEngine;

public class fishItem : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Singleton<EventManager>.Instance.addListener("startGameLevel", showFish);
    }
    private bool once = false;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("play")){
            // once blocks further pickups until showFish clears it.
            if (!once)
            {
                Singleton<EventManager>.Instance.dispatchEvent("eatFish", 1);
                UnitySingleton<SoundsManager>.Instance.playGameEffect("fish01");
            gameObject.SetActive(false);
            once = true;
            }
            
        }
    }
    void showFish(string eventName, object data)
    {
        gameObject.SetActive(true);
        once = false;
        // This runs after the fish is reactivated, so this fish counts as remaining when fish are
        // counted by tag.
        UnitySingleton<eachlevelData>.Instance.init("",null);
    }
    void OnDestroy()
    {
        UnitySingleton<SoundsManager>.Instance.removeSoundEffect("fish01");
        Singleton<EventManager>.Instance.removeListener("startGameLevel", showFish);
    }
}
