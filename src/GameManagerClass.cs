/*
 * Loads and removes level prefabs and reacts to game-wide events. loadLevel instantiates a level
 * by number. It reads the level's Tiled custom properties for the cat's start position, facing and
 * light intensity into eachlevelData and startController. It then announces the new level and
 * restarts the level timer. destoryCurrentLevel removes the object tagged level and returns the
 * next number taken from its name. The start and main-UI events switch the cat_play child of
 * player on and off, and the pause events dim the level tilemap.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
public class GameManagerClass :UnitySingleton<GameManagerClass>
{
    private Transform playerTransform;
    private GameObject cat_playGameObject;
    public bool coming;
    void Start()
    {
        coming = true;
        playerTransform = GameObject.Find("player").transform;
        cat_playGameObject = playerTransform.Find("cat_play").gameObject;
        Singleton<EventManager>.Instance.addListener("startGameLevel", startGame);
        Singleton<EventManager>.Instance.addListener("showMainUI", showMainUI);

             // on pause game
        Singleton<EventManager>.Instance.addListener("pauseGame",pauseGame);
        //on pause recover
        Singleton<EventManager>.Instance.addListener("pauseGameRecover",pauseGameRecover);
        
    }

    private void pauseGameRecover(string eventName, object data)
    {
        var tilemap = GameObject.FindGameObjectWithTag("level").transform.Find("Grid/level").
        GetComponent<Tilemap>();
          Color c = tilemap.color; c.a = 1; tilemap.color = c;
    }
    void pauseGame(string eventName, object data)
    {
        var tilemap = GameObject.FindGameObjectWithTag("level").transform.Find("Grid/level").
        GetComponent<Tilemap>();
          Color c = tilemap.color; c.a = 0.4f; tilemap.color = c;
    }
    /// <summary>
    /// 析构销毁当前的关卡,返回下一关卡的数目
    /// </summary>
    /// <returns></returns>
    public int destoryCurrentLevel() {
        // The name is expected to be "level" followed by a number, as loadLevel names it, so
        // "level7" returns 8. Destroy takes effect at the end of the frame, so the object can
        // still be found by tag until then.
        var gameObject = GameObject.FindGameObjectWithTag("level");
        var nowgameLevelName = gameObject.name;
        Object.Destroy(gameObject);
     return  int.Parse(nowgameLevelName.Substring(5))+1;
    }
    /// <summary>
    /// 加载新的关卡，返回当前关卡对象
    /// </summary>
    /// <param name="levelNumber"></param>
    public GameObject loadLevel(int levelNumber) {
        string nowlevelname = $"level{levelNumber}";
        // A null result means there is no prefab by that name, and the caller gets null with
        // nothing else changed.
        GameObject levelgameobject = ResourcesManager.loadLevelPrefab(nowlevelname, false);
        //加载失败，返回空值
        if (levelgameobject == null)
        {
            return null;
        }
        levelgameobject = Object.Instantiate(levelgameobject);
        levelgameobject.name = nowlevelname;
        // Facing is reset before the properties are read, so a level without a face property gets
        // the default.
        UnitySingleton<eachlevelData>.Instance.catFaceDir = Vector3.one;
        //修改猫的初始位置
        var properties = levelgameobject.GetComponent<SuperTiled2Unity.SuperCustomProperties>().m_Properties;
        // With no properties, or when there is no catInitPos entry, the start is (3, -13.999).
        if (properties.Count>0)
        {
            UnitySingleton<eachlevelData>.Instance.catInit = new Vector2(3, -13.999f);
            for (int i = 0; i < properties.Count; i++)
            {
                if (properties[i].m_Name.Equals("catInitPos"))
                {
                    // Values are two numbers joined by '+', such as "3+-14" for x 3 and y -14.
                    var isplit = properties[i].m_Value.Split('+');
                    UnitySingleton<eachlevelData>.Instance.catInit = new Vector2(System.Convert.ToSingle(isplit[0])
                    , System.Convert.ToSingle(isplit[1]));
                    isplit = null;
                }else if (properties[i].m_Name.Equals("face"))
                {
                    var isplit = properties[i].m_Value.Split('+');
                    UnitySingleton<eachlevelData>.Instance.catFaceDir = new Vector3(System.Convert.ToSingle(isplit[0])
                    , System.Convert.ToSingle(isplit[1])
                    ,1f);
                    isplit = null;
                }
                else if (properties[i].m_Name.Equals("light"))
                {
                    UnitySingleton<startController>.Instance.light2d.intensity = System.Convert.ToSingle(properties[i].m_Value);
                }
            }
        }
        else
        {
            UnitySingleton<eachlevelData>.Instance.catInit = new Vector2(3, -13.999f);
        }
        properties = null;
        // 通知火焰粒子,开始放到关卡的出生点控制
        Singleton<EventManager>.Instance.dispatchEvent("changeLevelInitParticle",levelgameobject);
// 通知timeinLEvel开始计时
        Singleton<timeInEachLevel>.Instance.init();
        return levelgameobject;
    }

    private void startGame(string eventName, object odata)
    {
        // The first start after the main UI activates the cat. When the cat is already active,
        // initCat resets it instead.
        if(!cat_playGameObject.active)
        {
            cat_playGameObject.SetActive(true);
        }else
        {
            UnitySingleton<cat_controller>.Instance.initCat();
        }
    }
    private void showMainUI(string eventName, object data)
    {
        if (cat_playGameObject.active)
        {
            cat_playGameObject.SetActive(false);
        }
    }
}
