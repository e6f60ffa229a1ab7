/*
 * Shows UI screens by instantiating prefabs from the UI prefab folder under the scene's Canvas and
 * attaching a controller chosen by name, and removes them again by name. showUI returns the
 * attached UICtrl. The listener helpers then use that controller's view map to wire buttons and
 * sliders by child path. The methods work on canvas, which is found once in Awake.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIManager : UnitySingleton<UIManager>
{
    public string UIPrefabRoot = "Prefabs/UI";
    public GameObject canvas;

    void Awake()
    {
        base.Awake();
        // GameObject.Find matches the exact name "Canvas" and only finds active objects.
        canvas = GameObject.Find("Canvas");
        if (canvas == null)
        {
            Debugger.LogError("UIManager加载Canvas失败,请确认场景中存在名为\"canvas\"的节点");
        }
    }

    public UICtrl showUI(string name)
    {
        UICtrl uiCtrl = null;
        GameObject uiObj = ResourcesManager.loadUIPrefab(name);
        if (uiObj == null)
        {
            Debugger.LogError("实例化出错,请确认预制体名称是否一致");
            return null;
        }
        GameObject ui = Instantiate(uiObj);
        // The instance is named after the prefab so removeUI can find it with Transform.Find by
        // that same name.
        ui.name = name;
        // Passing false keeps the prefab's local layout instead of preserving its world position
        // under the new parent.
        ui.transform.SetParent(canvas.transform, false);

        // The controller type comes from the name: "Main" looks up "Main_UICtrl". If no such type
        // exists, or it is not a UICtrl, the UI still shows but null is returned.
        Type cls = Type.GetType(name + "_UICtrl");
        if (cls != null)
        {
            uiCtrl = ui.AddComponent(cls) as UICtrl;
        }

        ResourcesManager.removePrefab(name);
        uiObj = null;

        return uiCtrl;
    }

    public void removeUI(string name)
    {
        if (canvas == null)
        {
            return;
        }
        Transform obj = canvas.transform.Find(name);
        if (obj)
        {
            Destroy(obj.gameObject);
        }
    }

    public void removeAll()
    {
        if (canvas == null)
        {
            return;
        }
        foreach (Transform v in canvas.transform)
        {
            Destroy(v.gameObject);
        }
    }

    public void addButtonListener(UICtrl uiCtrl, string viewName, UnityAction onClickEvent)
    {
        // Throws KeyNotFoundException when viewName is not a path in the controller's view map.
        Button temp = uiCtrl.view[viewName].GetComponent<Button>();
        if (!temp)
        {
            temp = uiCtrl.view[viewName].AddComponent<Button>();
        }
        temp.onClick.AddListener(onClickEvent);
        // Navigation mode None keeps keyboard or gamepad navigation from moving the selection onto
        // this button.
        var unnevabilityMode = new Navigation()
        {
            mode = Navigation.Mode.None
        };
        temp.navigation = unnevabilityMode;
    }

    public void addSlideListener(UICtrl uiCtrl, string viewName, UnityAction<float> onSlideEvent)
    {
        Slider temp = uiCtrl.view[viewName].GetComponent<Slider>();
        if (!temp)
        {
            temp = uiCtrl.view[viewName].AddComponent<Slider>();
        }
        temp.onValueChanged.AddListener(onSlideEvent);
    }
}
