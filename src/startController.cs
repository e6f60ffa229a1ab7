/*
 * Boots the game. On Awake it adds the manager components to its own object, registers the quit
 * handler and starts the background music. On Start it sets the 2D light and raises showMainUI.
 * Start runs after these Awake steps, so the managers already exist when the main UI event fires.
 */
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

public class startController : UnitySingleton<startController>
{
    public Light2D light2d;
    void Awake()
    {
        base.Awake();
        Debugger.Log("地址" + Application.persistentDataPath);
        gameObject.AddComponent<ShowFPS>();
        gameObject.AddComponent<UIManager>();
        gameObject.AddComponent<GameManagerClass>();
        gameObject.AddComponent<SoundsManager>();
        gameObject.AddComponent<eachlevelData>();
        gameObject.AddComponent<UMengData>();
        Singleton<EventManager>.Instance.addListener("quitGame",quitGame);
        // playBGM creates its own music AudioSource here, because SoundsManager.init is not called
        // before it.
        UnitySingleton<SoundsManager>.Instance.playBGM("BGM02");
    }
    private void Start()
    {
        light2d = GameObject.FindGameObjectWithTag("light2D").GetComponent<Light2D>();
        light2d.intensity = 0.9f;
        Singleton<EventManager>.Instance.dispatchEvent("showMainUI", null);
    }
    private void quitGame(string eventName, object data)
    {
        Debugger.LogError("挂了");
        Application.Quit();
    }




}
