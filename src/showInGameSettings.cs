/*
 * Runs the pause panel. Each time it is enabled it moves to y 600, held in tempV3,
 * broadcasts "pauseGame", pauses music and sound effects, and pushes the level1 tutorial animation
 * behind other sprites. Update then plays a four-phase bounce that ends at the local origin. Start
 * attaches buttons to the home, replay and continue children. Each button sets the time scale back
 * to 1, broadcasts "pauseGameRecover", resumes music and restores the tutorial sort order; replay
 * and continue also hide the parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class showInGameSettings : MonoBehaviour
{
    bool showing;
    int count = 0;
    private GameObject levelGameObject;
    /// <summary>
    /// This runs on every activation, so the pause broadcast, the audio pause and the sort-order
    /// change repeat each time the panel opens. It needs an object tagged "level" to exist.
    /// </summary>
    private void OnEnable()
    {
        tempV3 = new Vector3(0, 600, 0);
        transform.localPosition = tempV3;
        showing = true;
        count = 0;
        Singleton<EventManager>.Instance.dispatchEvent("pauseGame", null);
        UnitySingleton<SoundsManager>.Instance.pauseBGM();
        UnitySingleton<SoundsManager>.Instance.pauseAllEffects();
        // The level object is cached here because all three button handlers in Start read its
        // name.
        levelGameObject = GameObject.FindGameObjectWithTag("level");
        if (levelGameObject.name.Equals("level1"))
        {
            levelGameObject.transform.Find("tutorial_Ani").GetComponent<SpriteRenderer>().sortingOrder = -1;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Start runs once per component, so each Button and its listener is added a single time.
        transform.Find("home").gameObject.AddComponent<Button>().onClick.AddListener(() =>
        {
            Time.timeScale = 1;
            // The time scale is set back to 1 before the level is torn down and the main UI is
            // shown.
            UnitySingleton<GameManagerClass>.Instance.destoryCurrentLevel();
            Singleton<EventManager>.Instance.dispatchEvent("pauseGameRecover", null);
            Singleton<EventManager>.Instance.dispatchEvent("showMainUI", null);
            UnitySingleton<SoundsManager>.Instance.pauseRecoverBGM();
            if (levelGameObject.name.Equals("level1"))
            {
                levelGameObject.transform.Find("tutorial_Ani").GetComponent<SpriteRenderer>().sortingOrder = 0;
            }
        });
        transform.Find("replay").gameObject.AddComponent<Button>().onClick.AddListener(() =>
        {
            Singleton<EventManager>.Instance.dispatchEvent("startGameLevel", null);
            Time.timeScale = 1;
            UnitySingleton<SoundsManager>.Instance.pauseRecoverBGM();
            Singleton<EventManager>.Instance.dispatchEvent("pauseGameRecover", null);
            if (levelGameObject.name.Equals("level1"))
            {
                levelGameObject.transform.Find("tutorial_Ani").GetComponent<SpriteRenderer>().sortingOrder = 0;
            }
            // Hiding the parent also deactivates this panel, so the next activation runs OnEnable
            // again.
            transform.parent.gameObject.SetActive(false);
        });
        transform.Find("continue").gameObject.AddComponent<Button>().onClick.AddListener(() =>
        {
            Time.timeScale = 1;
            Singleton<EventManager>.Instance.dispatchEvent("pauseGameRecover", null);
            UnitySingleton<SoundsManager>.Instance.pauseRecoverBGM();
            if (levelGameObject.name.Equals("level1"))
            {
                levelGameObject.transform.Find("tutorial_Ani").GetComponent<SpriteRenderer>().sortingOrder = 0;
            }
            transform.parent.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// This is the running position for the slide-in. Each run goes from y 600 down to -205 in
    /// steps of 35, up to 50 in steps of 15, down to -30 in steps of 10, and up to 10 in steps of
    /// 5, then snaps to zero.
    /// </summary>
    Vector3 tempV3 = new Vector3(0, 600, 0);
    private void Update()
    {
        if (showing)
        {
            // count selects the phase. A phase advances on the frame after its bound is passed,
            // and that frame does not move the panel.
            switch (count)
            {
                case 0:
                    if (tempV3.y > -200)
                    {
                        tempV3.y -= 35;
                        transform.localPosition = tempV3;
                    }
                    else
                    {
                        count++;
                    }
                    break;
                case 1:
                    if (tempV3.y < 50)
                    {
                        tempV3.y += 15;
                        transform.localPosition = tempV3;
                    }
                    else
                    {
                        count++;
                    }
                    break;
                case 2:
                    if (tempV3.y > -25)
                    {
                        tempV3.y -= 10;
                        transform.localPosition = tempV3;
                    }
                    else
                    {
                        count++;
                    }
                    break;
                case 3:
                    if (tempV3.y < 10)
                    {
                        tempV3.y += 5;
                        transform.localPosition = tempV3;
                    }
                    else
                    {
                        count++;
                    }
                    break;
                // Once the last phase is done, the panel snaps to the exact local origin and the
                // animation stops.
                default:
                    transform.localPosition = Vector3.zero;
                    showing = false;
                    count = 0;
                    break;
            }
        }
    }
}
