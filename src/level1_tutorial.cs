/*
 * Shows the tutorial text under the Canvas when the level starts and hides it on the
 * showCompleteUI event. On pause it fades the tutorial_Ani sprite of the object tagged level to
 * 0.4 alpha, and on resume it sets the sprite back to white.
 */
using UnityEngine;

public class level1_tutorial : MonoBehaviour
{

    void Start()
    {
        // Transform.Find also finds inactive children, which is why the hidden text can be reached
        // and switched on here.
        GameObject.Find("Canvas").transform.Find("tutorialText").gameObject.SetActive(true);
        Singleton<EventManager>.Instance
          .addListener("showCompleteUI",destoryTutorial);

          //on pause game
          Singleton<EventManager>.Instance.addListener("pauseGame", pause);

            //on pause game recover
          Singleton<EventManager>.Instance.addListener("pauseGameRecover",pauseCatRecover);
    }
    void destoryTutorial(string eventName, object data)
    {
        GameObject.Find("Canvas").transform.Find("tutorialText").gameObject.SetActive(false);
        
    }
    void pauseCatRecover(string eventName, object data)
    {
        // White resets both the tint and the alpha, which undoes the 0.4 alpha set by pause.
        GameObject.FindGameObjectWithTag("level").transform.Find("tutorial_Ani").GetComponent<SpriteRenderer>().color = Color.white;
    }
    void pause(string eventName, object data)
    {
        var sp = GameObject.FindGameObjectWithTag("level").transform.Find("tutorial_Ani").GetComponent<SpriteRenderer>();
        Color c = sp.color; c.a = 0.4f; sp.color = c;

    }

    void OnDisable()
    {
          Singleton<EventManager>.Instance.removeListener("showCompleteUI",destoryTutorial);
          //on  pause game
          Singleton<EventManager>.Instance.removeListener("pauseGame", pause);

            //on pause game recover
          Singleton<EventManager>.Instance.removeListener("pauseGameRecover",pauseCatRecover);
    }
    
}
