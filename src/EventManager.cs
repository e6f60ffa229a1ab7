/*
 * A name-keyed event bus. Each event name maps to one multicast delegate that gathers every
 * handler added under that name. dispatchEvent calls all of them, in the order they were added,
 * with the same name and payload.
 */
using System.Collections.Generic;
public class EventManager : Singleton<EventManager>
{
    //Handler 句柄
    public delegate void eventHandler(string eventName, object data);
    private Dictionary<string, eventHandler> dic = new Dictionary<string, eventHandler>();
    public Dictionary<string,eventHandler> GetDic => dic;
    /// <summary>
    /// 添加事件
    /// </summary>
    /// <param name="eventName"></param>
    /// <param name="handler"></param>
    public void addListener(string eventName, eventHandler handler)
    {
        if (dic.ContainsKey(eventName))
        {
            // Adding the same handler twice makes it run twice on each dispatch.
            dic[eventName] += handler;
        }
        else
        {
            dic.Add(eventName, handler);
        }
    }
    /// <summary>
    /// 移除事件
    /// </summary>
    /// <param name="eventName"></param>
    /// <param name="handler"></param>
    public void removeListener(string eventName, eventHandler handler)
    {
        if (!dic.ContainsKey(eventName))
        {
            return;
        }
        dic[eventName] -= handler;
        //移除该监听执行后的剩余注册的监听者
        if (dic[eventName] == null)
        {
            dic.Remove(eventName);
        }
    }
    /// <summary>
    /// 派发事件
    /// </summary>
    /// <param name="eventName"></param>
    /// <param name="data"></param>
    public  void dispatchEvent(string eventName, object data)
    {
        if (!dic.ContainsKey(eventName))
        {
            return;
        }
            // If one handler throws, the handlers after it are not called.
            dic[eventName](eventName,data);
    }
}
