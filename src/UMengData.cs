/*
 * Starts an Umeng Analytics session on Start and asks Android for four network and phone-state
 * permissions. It also gives each UI action its own method, which sends a named analytics event.
 * Awake puts the instance in a static field, so other scripts can call the event methods without a
 * reference.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Android;
using Umeng;

public class UMengData : MonoBehaviour
{

    //友盟设置
    public static UMengData _Instance;
    private const string appKey = "YOUR_UMENG_APP_KEY";
    private const string channelID = "taptap";

    void Awake()
    {
        // If more than one instance exists, the last one to wake is kept, because nothing here
        // clears or checks the field.
        _Instance = this;
    }
    void Start()
    {

//友盟进入游戏
        Umeng.Analytics.StartWithAppKeyAndChannelId(appKey, channelID);

        //请求申请4个权限
        new[] { "android.permission.INTERNET", "android.permission.ACCESS_WIFI_STATE", "android.permission.ACCESS_NETWORK_STATE", "android.permission.READ_PHONE_STATE" }
        .ToList().ForEach(s => Permission.RequestUserPermission(s));
    }
  
    #region 事件接口

    /// <summary>
    /// 开始游戏按钮点击
    /// </summary>
    public void clickGameStart()
    {
        Analytics.Event("StartGame");
    }
    /// <summary>
    /// 点击退出app按钮退出游戏
    /// </summary>
    public void clickGameExit()
    {
        Analytics.Event("ExitGame");
    }

    /// <summary>
    /// 点击设置按钮
    /// </summary>
    public void clickSettingsBtn()
    {
        Analytics.Event("ClickSettingsBtn");
    }
    /// <summary>
    /// 通过的关卡
    /// </summary>
    public void LevelClear()
    {
        Analytics.Event("LevelClear");
    }
    #endregion

}
