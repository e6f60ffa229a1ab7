/*
 * Drives the main menu, the settings panel and the in-level header through named child objects in
 * `view`. Event listeners added in Start switch these panels on and off, and button listeners turn
 * clicks into events such as hideMainUI and showLevelChooseUI. The settings panel loads the player
 * data into `pd` on each opening, sliders edit `pd` and the sound volumes live, and the close
 * button saves `pd` and hides the panel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class Canvas_UICtrl : UICtrl
{
    /// <summary>
    /// Set after the close button's listener is first added, so later openings do not stack further
    /// save handlers on it.
    /// </summary>
    bool firstAddClostButton;
    /// <summary>
    /// The data loaded at the latest opening of settings, which the close handler saves.
    /// </summary>
    playerData pd;
    void Awake()
    {
        base.Awake();
    }
    void Start()
    {
        Singleton<EventManager>.Instance.addListener("showMainUI", showMainUI);
        Singleton<EventManager>.Instance.addListener("hideMainUI", hideMainUI);
        // Entering a level shows the in-level header, and the completion event hides it again.
        Singleton<EventManager>.Instance.addListener("startGameLevel", showInLevelUI);
        Singleton<EventManager>.Instance.addListener("showCompleteUI", hideInLevelUI);
        UnitySingleton<UIManager>.Instance.addButtonListener(this, "mainUI/mainMenu/playButton", onClickPlay);
        UnitySingleton<UIManager>.Instance.addButtonListener(this, "mainUI/mainMenu/settingButton", onClickToSettings);
        UnitySingleton<UIManager>.Instance.addButtonListener(this, "mainUI/mainMenu/quitButton", onClickQuit);
        UnitySingleton<UIManager>.Instance.addButtonListener(this, "InGameUI/inGamingSettings", onClickInGameSettings);
    }
    private void hideInLevelUI(string eventName, object data)
    {
        view["InGameUI"].SetActive(false);
    }
    private void showInLevelUI(string eventName, object data)
    {
        view["InGameUI"].SetActive(true);
        // The header shows the name of whichever object carries the "level" tag, such as "level3".
        view["InGameUI/LevelText/level1"].GetComponent<TMP_Text>().text = GameObject.FindGameObjectWithTag("level").name;
    }
    private void showMainUI(string eventName, object odata)
    {
        // Returning to the main menu also closes the settings panel, the in-level header, the
        // pause background and the tutorial text.
        view["mainUI"].SetActive(true);
        view["mainUI/settingsUI"].SetActive(false);
        view["InGameUI"].SetActive(false);
        view["pauseBG"].SetActive(false);
        view["tutorialText"].SetActive(false);

    }
    private void hideMainUI(string eventName, object odata)
    {
        view["mainUI"].SetActive(false);
    }
    private void onClickPlay()
    {
        UMengData._Instance.clickGameStart();
        // hideMainUI comes back to this class's own listener, which hides mainUI before the level
        // list is asked to show.
        Singleton<EventManager>.Instance.dispatchEvent("hideMainUI", null);
        Singleton<EventManager>.Instance.dispatchEvent("showLevelChooseUI", null);
        UnitySingleton<SoundsManager>.Instance.playGameEffect("click02");
    }
    private void onClickToSettings()
    {
        UMengData._Instance.clickSettingsBtn();
        // Shifts the cat 8 world units left while settings are open; the close handler moves it
        // back by the same 8 units.
        view["mainUI/cat"].transform.Translate(Vector2.left * 8, Space.World);
        view["mainUI/settingsUI"].SetActive(true);
        // Fresh data on every opening, so the sliders start from the saved values.
        pd = gameData.loadData();
        Slider bgmVolumeSlider = view["mainUI/settingsUI/bgmVolumeSliderNode/bgmVolumeSlider"].GetComponent<Slider>();
        // Setting the value before the listeners are replaced may run the previous opening's
        // listener, but it only writes the just-loaded value back into the same `pd` field.
        bgmVolumeSlider.value = pd.BGMVolume;
        // Clearing first keeps a single listener per slider however many times settings are
        // opened.
        bgmVolumeSlider.onValueChanged.RemoveAllListeners();
        bgmVolumeSlider.onValueChanged.AddListener((float value) =>
        {
            UnitySingleton<SoundsManager>.Instance.setBGMVolume(value);
            pd.BGMVolume = value;
        }
        );
        Slider soundEffectVolumeSlider = view["mainUI/settingsUI/soundEffectVolumeSliderNode/soundEffectVolumeSlider"].GetComponent<Slider>();
        soundEffectVolumeSlider.value = pd.SoundEffectVolume;
        soundEffectVolumeSlider.onValueChanged.RemoveAllListeners();
        soundEffectVolumeSlider.onValueChanged.AddListener((float value) =>
        {
            UnitySingleton<SoundsManager>.Instance.setEffectVolume(value);
            pd.SoundEffectVolume = value;
        }
        );
        Button closeButton = view["mainUI/settingsUI/closeNode/closeButton"].GetComponent<Button>();
        if (!firstAddClostButton)
        {
            // The delegate reads the field `pd`, not a copy, so it saves the data loaded at the
            // most recent opening, including any slider changes.
            closeButton.onClick.AddListener(delegate
            {
                view["mainUI/cat"].transform.Translate(Vector2.right * 8, Space.World);
                view["mainUI/settingsUI"].SetActive(false);
                gameData.saveData(pd);//关闭设置界面的时候记得保存
            });
            firstAddClostButton = true;
        }
        UnitySingleton<SoundsManager>.Instance.playGameEffect("click02");
    }
    private void onClickInGameSettings()
    {
        // A time scale of 0 stops time-scaled movement and makes Time.deltaTime zero until the
        // scale is set back to a nonzero value.
        Time.timeScale = 0;
        view["pauseBG"].SetActive(true);
    }
    private void onClickQuit()
    {
        UMengData._Instance.clickGameExit();
        Application.Quit();
    }
}
