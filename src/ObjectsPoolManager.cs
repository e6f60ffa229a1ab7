/*
 * Pools the level-select cells under the object tagged rootPool. initPool clones a template a
 * fixed number of times, adds ChooseLevel to each clone's levelCell child, and parks the clones
 * inactive. getObjectInPool hands out the first parked cell with its three fish icons hidden.
 * An empty pool makes one more cell the same way. addToObjectsPool turns the icons back on and
 * parks a cell again. initPool must run before the other two methods, which use the list and root
 * it sets.
 */
using System.Collections.Generic;
using UnityEngine;
public class ObjectsPoolManager : Singleton<ObjectsPoolManager>
{
    //对象池存储集
    private List<GameObject> objectsPool;
    //第一个对象元素
    private GameObject gameObjectCelll;
    //关卡选择的根节点
    private Transform rootTransform;
/// <summary>
/// 初始化对象池,原对象不规定为预制体
/// </summary>
/// <param name="object1"></param>
/// <param name="num"></param>
/// <returns></returns>
    public List<GameObject> initPool(GameObject object1,int num)
    {
        rootTransform = GameObject.FindGameObjectWithTag("rootPool").transform;
        gameObjectCelll = object1;
        objectsPool = new List<GameObject>();
// Calling initPool again replaces the list, so cells parked earlier are no longer tracked.
for (int i = 0; i < num; i++)
            {
                    var go = Object.Instantiate(object1);
                go.transform.parent = rootTransform;
                go.transform.Find("levelCell").gameObject.AddComponent<ChooseLevel>();
                go.SetActive(false);
                objectsPool.Add(go);
            }
        return objectsPool;
    }
/// <summary>
/// 获取对象池的道具，如果没有就new补充
/// </summary>
/// <returns></returns>
    public GameObject getObjectInPool()
    {
        GameObject gameObject = null;
        if (objectsPool.Count>0)
        {
            gameObject = objectsPool[0];
            objectsPool.Remove(gameObject);
            gameObject.SetActive(true);
            gameObject.transform.Find("showpoint/fishNode1/fish1").gameObject.SetActive(false);
            gameObject.transform.Find("showpoint/fishNode2/fish2").gameObject.SetActive(false);
            gameObject.transform.Find("showpoint/fishNode3/fish3").gameObject.SetActive(false);
        return gameObject;
        }
       // When the pool is empty, one more cell is made as initPool makes them and handed out.
       gameObject = Object.Instantiate(gameObjectCelll);
        gameObject.transform.parent = rootTransform;
        gameObject.transform.Find("levelCell").gameObject.AddComponent<ChooseLevel>();
        objectsPool.Add(gameObject);
        return getObjectInPool();
    }
/// <summary>
/// 加入对象池
/// </summary>
/// <param name="go"></param>
    public void addToObjectsPool(GameObject go)
    {
        go.transform.parent = rootTransform;
        go.transform.Find("showpoint/fishNode1/fish1").gameObject.SetActive(true);
        go.transform.Find("showpoint/fishNode2/fish2").gameObject.SetActive(true);
        go.transform.Find("showpoint/fishNode3/fish3").gameObject.SetActive(true);
        go.SetActive(false);
        objectsPool.Add(go);
    }
}
