/*
 * Builds and drives a pause-menu settings panel on NGUI, where one pool of SettingsMenuButton
 * objects is re-initialised in place to show the root list or the save-data, controls or language
 * sub-lists. Awake fills the pool from the root entries and creates hidden store and cloud-sync
 * screens. Update handles Start and cancel input, tracks which button or volume slider holds
 * focus, and syncs the sliders with the stored volumes. Each Open…SubMenu method records the
 * focused root index so cancel can restore it after ReturnToRootMenu. ShowDescription switches the
 * side panel to match the focused function. Store and cloud screens open by hiding this panel, and
 * they close through a callback.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// MonoBehaviour that owns the settings buttons and the panels beside them. Its input component is
/// fetched in Awake, so NBInput must sit on the same GameObject.
/// </summary>
public class SettingsMenuUIManager : MonoBehaviour
{
    // Buttons
    [Header("Buttons")]
    [SerializeField]
    private FunctionSettings[]      m_rootFunction;
    /// <summary>
    /// Save-data sub-list. These entries are written onto the pooled buttons in order, and the pool
    /// grows if it has too few.
    /// </summary>
    [SerializeField]
    private FunctionSettings[]      m_saveDataSubFunction;
    /// <summary>
    /// Controls sub-list. Entries whose function is VibrationControls are skipped when the buttons
    /// are built.
    /// </summary>
    [SerializeField]
    private FunctionSettings[]      m_conrolSubFunction;
    /// <summary>
    /// Language sub-list, rebuilt by RefreshSubLanguageMenu each time it opens and after every
    /// language switch.
    /// </summary>
    [SerializeField]
    private FunctionSettings[]      m_languageSubFunction;
    /// <summary>
    /// Template for every pooled button. Awake deactivates it, so each copy must be activated
    /// explicitly after AddChild.
    /// </summary>
    [SerializeField]
    private GameObject              m_buttonPrefab;
    /// <summary>
    /// Grid that lays out the pool. repositionNow is set whenever a button is added so the new
    /// child gets placed.
    /// </summary>
    [SerializeField]
    private UIGrid                  m_buttonGrid;
    /// <summary>
    /// Button pool shared by the root menu and all sub-menus. It only ever grows. Entries beyond
    /// the current list's length are deactivated rather than destroyed, so an index always maps to
    /// the same GameObject.
    /// </summary>
    private List<SettingsMenuButton> m_buttonList = new List<SettingsMenuButton>();

    // Desc
    [Header("Description Root")]
    [SerializeField]
    private GameObject  m_descriptionRoot;
    [SerializeField]
    private UILabel     m_descriptionLabel;

    // Mobile control
    [Header("Mobile control Root")]
    [SerializeField]
    private GameObject  m_mobileControlRoot;
    [SerializeField]
    private UILabel     m_mobileControlName;
    [SerializeField]
    private UILabel     m_mobileControlDescription;

    // Audio control
    [Header("Audio Control Root")]
    [SerializeField]
    private GameObject m_AudioRoot;
    /// <summary>
    /// One entry per volume slider. Its order must match m_AudioButtonList, because Update indexes
    /// both arrays with the same counter.
    /// </summary>
    [SerializeField]
    private AudioElements[] m_AudioElements;
    /// <summary>
    /// UIButton components of the audio sliders, filled in Awake in the same order as
    /// m_AudioElements. Update uses them to detect slider focus.
    /// </summary>
    private List<UIButton> m_AudioButtonList = new List<UIButton>();

    // Vibrations control
    [Header("Vibration Controls Root")]
    [SerializeField]
    private float                   m_vibrationTime;
    /// <summary>
    /// Strength passed to DoControllerRumble, together with m_vibrationTime, when vibration is
    /// switched on.
    /// </summary>
    [SerializeField]
    private float                   m_vibrationScale;
    private float                   vibrationTimeCount = 0f;

    // Stat
    [Header("Stat Root")]
    [SerializeField]
    private GameObject              m_statsRoot;

    // Tutorial
    [Header("Tutorial Root")]
    [SerializeField]
    private GameObject              m_tutorialRoot;

    // Xbox Account
    [Header("Xbox Account")]
    [SerializeField]
    private GameObject m_xboxSwitchAccountButton;

    // Menus to spawn as prefabs
    [Header("Menu Prefabs")]
    [SerializeField]
    private GameObject m_storeUIPrefab;
    [SerializeField]
    private GameObject m_cloudSyncUIPrefab;

    /// <summary>
    /// Read in Update for the Start, Select and FaceButtonRight presses.
    /// </summary>
    private NBInput input;
    /// <summary>
    /// Instance created under MenuRoots[3] in Awake and shown or hidden by OpenStoreUI and
    /// CloseStoreUI.
    /// </summary>
    private StoreUIManager m_storeUIManager;
    /// <summary>
    /// Cloud screen created in Awake. It serves both CloudSave and CloudLoad, which differ only in
    /// the flag passed to Show.
    /// </summary>
    private CloudSyncUIManager m_cloudSyncUIManager;
    private StringBuilder m_stringBuilder = new StringBuilder();
    /// <summary>
    /// True while an audio slider has focus. With this set, cancel at root returns focus to the
    /// last button instead of closing the pause menu.
    /// </summary>
    private bool selectedSubMenu = false;
    /// <summary>
    /// Index in m_buttonList of the button that last had focus. Update refreshes it every frame a
    /// pooled button is selected.
    /// </summary>
    private int lastSelectedIndex = 0;
    /// <summary>
    /// False after any Open…SubMenu call. Update, when cancelling out of a sub-menu, and Reset set
    /// it back to true.
    /// </summary>
    private bool isRootMenu;
    /// <summary>
    /// Root-list index that was focused when a sub-menu opened. Cancel uses it to put focus back on
    /// the same root entry.
    /// </summary>
    private int prievousRootMenuIndex = 0;
    /// <summary>
    /// Cleared in OnEnable so the first Update with the audio panel showing copies the stored
    /// volumes into the sliders before any slider value is read back.
    /// </summary>
    private bool m_audioInitialized = false;
    
    /// <summary>
    /// Function identifiers. ShowDescription switches on them to pick a panel, and Awake and
    /// ReturnToRootMenu filter the root list by them.
    /// </summary>
    public enum ESettingFunction
    {
        Store,
        SaveData,
        Controls,
        StatLog,
        TutorialLog,
        AudioSettings,

        // SAVE DATA Sub Function
        ManualSave,
        DeleteSaveData,
        ClousSave,
        CloudLoad,

        // Controls Sub Function
        MobileControls,
        VibrationControls,

        Quit,
        XboxAccount,

        Language,
        Language_Sub_En,
        Language_Sub_Fr,
        Language_Sub_De,
        Language_Sub_Es,
        Language_Sub_Jp,
        Language_Sub_Cn,
        Language_Sub_Kr,
    }

    public enum AudioType
    {
        Music,
        SFX
    }

    /// <summary>
    /// Inspector data for one button: its function, localization keys for name and description, and
    /// the NGUI delegates handed to the button's Init.
    /// </summary>
    [Serializable]
    public struct FunctionSettings
    {
        public ESettingFunction function;
        public string nameLoc;
        public string descriptionLoc;
        public List<EventDelegate> OnClickFunction;
    }

    /// <summary>
    /// Inspector data for one volume slider: its label, the localization key for that label, and
    /// whether the slider controls music or SFX volume.
    /// </summary>
    [Serializable]
    public struct AudioElements
    {
        public UILabel label;
        public string nameLocation;
        public UISlider volumeSlider;
        public AudioType audioType;
    }

    #region Mono

    /// <summary>
    /// Fills the pool from m_rootFunction, creates the hidden sub-screens and subscribes Reset.
    /// Store, Quit and XboxAccount entries are skipped here, matching ReturnToRootMenu, so the root
    /// list has the same layout however it was built.
    /// </summary>
    void Awake()
    {
        this.input = GetComponent<NBInput>();
        // The prefab is hidden before it is copied, so each copy starts inactive and is switched
        // on individually.
        m_buttonPrefab.SetActive(false);
        for (int a = 0; a < m_rootFunction.Length; ++a)
        {
            if (m_rootFunction[a].function == ESettingFunction.Store ||
                m_rootFunction[a].function == ESettingFunction.Quit ||
                m_rootFunction[a].function == ESettingFunction.XboxAccount)
            {
                continue;
            }
            else
            {
                // AddChild parents the copy under the grid. The button is then initialised from
                // the root entry and appended to the pool.
                GameObject temp = NGUITools.AddChild(m_buttonGrid.gameObject, m_buttonPrefab);
                temp.SetActive(true);
                SettingsMenuButton smb = temp.GetComponent<SettingsMenuButton>();
                smb.Init(m_rootFunction[a].function, m_rootFunction[a].nameLoc, m_rootFunction[a].descriptionLoc, m_rootFunction[a].OnClickFunction);
                m_buttonList.Add(smb);
                m_buttonGrid.repositionNow = true;
            }
        }

        m_buttonGrid.repositionNow = true;
        this.isRootMenu = true;

        // Collects each slider's UIButton in the same order as m_AudioElements, keeping the two
        // collections index-aligned.
        for (int a = 0; a < m_AudioElements.Length; ++a)
        {
            UIButton temp = m_AudioElements[a].volumeSlider.GetComponent<UIButton>();
            m_AudioButtonList.Add(temp);
        }
        
        // The cloud screen is created once under the pause UI root and kept inactive until
        // CloudSave or CloudLoad shows it.
        GameObject cloudSyncGO = NGUITools.AddChild(GenericUIManager.MenuRoots[3].root, m_cloudSyncUIPrefab);
        m_cloudSyncUIManager = cloudSyncGO.GetComponent<CloudSyncUIManager>();
        cloudSyncGO.SetActive(false);

        // The store UI is made the same way; OpenStoreUI only shows it again.
        GameObject storeGO = NGUITools.AddChild(GenericUIManager.MenuRoots[3].root, m_storeUIPrefab);
        m_storeUIManager = storeGO.GetComponent<StoreUIManager>();
        storeGO.SetActive(false);

        m_buttonGrid.repositionNow = true;

        // Lets the pause menu's reset put this panel back on the root list. The handler is added
        // here and not removed anywhere in this class.
        GenericUIManager.pauseMenuMultiUI.resetCallback += Reset;

    }
    
    /// <summary>
    /// Steps the stored control scheme forward, jumps over the Merged and Merged_2 values, and
    /// wraps so the index stays within 0..5. For example, stepping from 5 gives 6, which wraps to
    /// 0. If the stepped value equals Merged, it moves one further. The labels are then refreshed
    /// from ControlTypeSettings at the new index.
    /// </summary>
    public void MobileControlNext()
    {
        int index = (int)MobileControlsManager.ControlType;
        index++;
        if (index == (int)MobileControlsManager.EControlType.Merged ||
            index == (int)MobileControlsManager.EControlType.Merged_2)
        {
            index++;
        }
        // Six is the wrap point, so ControlTypeSettings must hold at least six entries for indices
        // 0..5.
        if (index >= 6)
        {
            index = 0;
        }
        else if (index < 0)
        {
            index = 5;
        }
        MobileControlsManager.ControlType = (MobileControlsManager.EControlType)index;
        m_mobileControlName.text = Localization.Get(MobileControlsManager.ControlTypeSettings[index].name);
        m_mobileControlDescription.text = Localization.Get(MobileControlsManager.ControlTypeSettings[index].description);
    }

    /// <summary>
    /// Mirror of MobileControlNext. It steps back, passes over a Merged value, and wraps so that
    /// stepping back from 0 gives -1, which becomes 5.
    /// </summary>
    public void MobileControlPrevious()
    {
        int index = (int)MobileControlsManager.ControlType;
        index--;
        if (index == (int)MobileControlsManager.EControlType.Merged ||
            index == (int)MobileControlsManager.EControlType.Merged_2)
        {
            index--;
        }
        if (index >= 6)
        {
            index = 0;
        }
        else if (index < 0)
        {
            index = 5;
        }
        MobileControlsManager.ControlType = (MobileControlsManager.EControlType)index;
        m_mobileControlName.text = Localization.Get(MobileControlsManager.ControlTypeSettings[index].name);
        m_mobileControlDescription.text = Localization.Get(MobileControlsManager.ControlTypeSettings[index].description);
    }
    
    /// <summary>
    /// Generic UI music starts on enable except in the kPreStart state. Clearing m_audioInitialized
    /// makes the sliders re-read the stored volumes the next time the audio panel is visible.
    /// </summary>
    void OnEnable()
    {
        // Trigger the music if we're in the game.
        if (MainGameController.State != MainGameController.EState.kPreStart)
        {
            MusicManager.TriggerMusic(MusicManager.EventType.UI_Generic);
        }
        m_audioInitialized = false;
    }

    /// <summary>
    /// Releases the UI music event on disable, whether or not OnEnable triggered it.
    /// </summary>
    void OnDisable()
    {
        MusicManager.UnTriggerMusic(MusicManager.EventType.UI_Generic);
    }


    /// <summary>
    /// Runs input handling, focus tracking and volume syncing each frame, and falls back to
    /// focusing the first button when nothing known has focus.
    /// </summary>
    void Update()
    {
        // Start closes the pause menu only while the root list is showing and no slider has focus.
        if (input.GetButtonDown(NBInputManager.EButton.Start) &&
            MainGameController.Exists &&
            isRootMenu &&
            !selectedSubMenu)
        {
            MainGameController.ShowPauseMenu(false);
        }

        // Cancel behaviour has three cases. At root with a button focused, it closes the pause
        // menu. At root with a slider focused, it moves focus back to the last button. Inside a
        // sub-menu, it refocuses the stored root index and rebuilds the root list onto the same
        // pooled objects.
        if (input.GetButtonDown(NBInputManager.EButton.FaceButtonRight) ||
            input.GetButtonDown(NBInputManager.EButton.Select))
        {
            if (MainGameController.Exists)
            {
                if (isRootMenu)
                {
                    if (!selectedSubMenu)
                    {
                        MainGameController.ShowPauseMenu(false);
                    }
                    else
                    {
                        UICamera.selectedObject = m_buttonList[lastSelectedIndex].gameObject;
                    }
                }
                else
                {
                    // Focus is set before ReturnToRootMenu re-initialises the buttons. Because
                    // buttons are reused in place, the selected object becomes the root entry at
                    // that index.
                    UICamera.selectedObject = m_buttonList[prievousRootMenuIndex].gameObject;
                    ReturnToRootMenu();
                    isRootMenu = true;
                }
            }
        }
        bool selectedObject = false;
        // Detects whether a visible pooled button has focus. A match marks focus as on the main
        // list and records the index for the cancel handling above.
        for (int br = 0; br < m_buttonList.Count; ++br)
        {
            if (UICamera.selectedObject == m_buttonList[br].gameObject && m_buttonList[br].isActiveAndEnabled)
            {
                selectedObject = true;
                
                this.selectedSubMenu = false;
                this.lastSelectedIndex = br;
            }
        }

        // The slider loops read m_AudioElements with the index of m_AudioButtonList, which relies
        // on the two having matching length and order from Awake.
        if (m_AudioRoot.activeSelf)
        {
            // First visible frame: each slider is set from the stored volumes, so later frames
            // only save when the player actually moves a slider.
            if (!m_audioInitialized)
            {
                for (int br = 0; br < m_AudioButtonList.Count; ++br)
                {
                    if (UICamera.selectedObject == m_AudioButtonList[br].gameObject && m_AudioButtonList[br].isActiveAndEnabled)
                    {
                        selectedObject = true;

                        this.selectedSubMenu = true;
                    }

                    switch (m_AudioElements[br].audioType)
                    {
                        case AudioType.Music:
                            m_AudioElements[br].volumeSlider.value = MusicManager.MusicMaxVolume;
                            break;
                        case AudioType.SFX:
                            m_AudioElements[br].volumeSlider.value = SoundManager.MaxSFXVol;
                            break;
                    }
                }
                m_audioInitialized = true;
            }
            else
            {
                // Later frames copy any slider value that differs from the stored volume back to
                // MusicManager or SoundManager and save. While a slider is dragged, this saves on
                // each frame its value changes.
                for (int br = 0; br < m_AudioButtonList.Count; ++br)
                {
                    if (UICamera.selectedObject == m_AudioButtonList[br].gameObject && m_AudioButtonList[br].isActiveAndEnabled)
                    {
                        selectedObject = true;

                        this.selectedSubMenu = true;
                    }

                    switch (m_AudioElements[br].audioType)
                    {
                        case AudioType.Music:
                            if (MusicManager.MusicMaxVolume != m_AudioElements[br].volumeSlider.value)
                            {
                                MusicManager.MusicMaxVolume = m_AudioElements[br].volumeSlider.value;
                                SaveDataManager.Save();
                            }
                            break;
                        case AudioType.SFX:
                            if (SoundManager.MaxSFXVol != m_AudioElements[br].volumeSlider.value)
                            {
                                SoundManager.MaxSFXVol = m_AudioElements[br].volumeSlider.value;
                                SaveDataManager.Save();
                            }
                            break;
                    }
                }
            }
        }

        // If nothing this panel knows about has focus and no confirm dialog is open, focus falls
        // back to the first button under the controller scheme. This keeps gamepad navigation from
        // getting lost.
        if (!selectedObject && !GenericUIManager.CancelConfirmShown)
        {
            selectedSubMenu = false;
            UICamera.selectedObject = null;
            UICamera.currentScheme = UICamera.ControlScheme.Controller;
            UICamera.selectedObject = m_buttonList[0].gameObject;

            print("SettingsMenuUIManager nothing selected:" + m_buttonList[0].gameObject.name + "|" + m_buttonList[0].gameObject.activeInHierarchy);
        }
    }

    #endregion
    
    /// <summary>
    /// Hides this panel, which also stops Update, and disables the pause menu's multi-UI while a
    /// store or cloud screen is open. CloseSubUI reverses both steps.
    /// </summary>
    private void OpenSubUI()
    {
        gameObject.SetActive(false);
        GenericUIManager.pauseMenuMultiUI.enabled = false;
    }

    private void CloseSubUI()
    {
        gameObject.SetActive(true);
        GenericUIManager.pauseMenuMultiUI.enabled = true;
    }

    /// <summary>
    /// Shows the side panel for the focused function and hides the rest. Most cases show the
    /// localized description from descLoc. StatLog, TutorialLog, AudioSettings and MobileControls
    /// show their own roots instead.
    /// </summary>
    public void ShowDescription(ESettingFunction _function, string descLoc)
    {
        switch (_function)
        {
            #region ROOT FUNCTION
            case ESettingFunction.Store:
                m_descriptionRoot.SetActive(true);
                m_descriptionLabel.text = Localization.Get(descLoc);
                m_mobileControlRoot.SetActive(false);
                m_statsRoot.SetActive(false);
                m_tutorialRoot.SetActive(false);
                m_AudioRoot.SetActive(false);
                m_xboxSwitchAccountButton.SetActive(false);
                break;
            case ESettingFunction.SaveData:
                m_descriptionRoot.SetActive(true);
                m_descriptionLabel.text = Localization.Get(descLoc);
                m_mobileControlRoot.SetActive(false);
                m_statsRoot.SetActive(false);
                m_tutorialRoot.SetActive(false);
                m_AudioRoot.SetActive(false);
                m_xboxSwitchAccountButton.SetActive(false);
                break;
            case ESettingFunction.Controls:
                m_descriptionRoot.SetActive(true);
                m_descriptionLabel.text = Localization.Get(descLoc);
                m_mobileControlRoot.SetActive(false);
                m_statsRoot.SetActive(false);
                m_tutorialRoot.SetActive(false);
                m_AudioRoot.SetActive(false);
                m_xboxSwitchAccountButton.SetActive(false);
                break;
            case ESettingFunction.StatLog:
                m_statsRoot.SetActive(true);
                m_mobileControlRoot.SetActive(false);
                m_tutorialRoot.SetActive(false);
                m_descriptionRoot.SetActive(false);
                m_AudioRoot.SetActive(false);
                m_xboxSwitchAccountButton.SetActive(false);
                break;
            case ESettingFunction.TutorialLog:
                m_tutorialRoot.SetActive(true);
                m_statsRoot.SetActive(false);
                m_mobileControlRoot.SetActive(false);
                m_descriptionRoot.SetActive(false);
                m_AudioRoot.SetActive(false);
                m_xboxSwitchAccountButton.SetActive(false);
                break;
            // Audio labels are localized each time this case runs, so a language switch shows up
            // when the panel is next opened.
            case ESettingFunction.AudioSettings:
                m_AudioRoot.SetActive(true);
                for (int br = 0; br < m_AudioElements.Length; ++br)
                {
                    m_AudioElements[br].label.text = Localization.Get(m_AudioElements[br].nameLocation);
                }

                m_descriptionRoot.SetActive(false);
                m_mobileControlRoot.SetActive(false);
                m_statsRoot.SetActive(false);
                m_tutorialRoot.SetActive(false);
                break;
            case ESettingFunction.Quit:
                m_descriptionRoot.SetActive(true);
                m_descriptionLabel.text = Localization.Get(descLoc);
                m_mobileControlRoot.SetActive(false);
                m_statsRoot.SetActive(false);
                m_tutorialRoot.SetActive(false);
                m_AudioRoot.SetActive(false);
                m_xboxSwitchAccountButton.SetActive(false);
                break;
            case ESettingFunction.Language:
                m_descriptionRoot.SetActive(true);
                m_descriptionLabel.text = Localization.Get(descLoc);
                m_mobileControlRoot.SetActive(false);
                m_statsRoot.SetActive(false);
                m_tutorialRoot.SetActive(false);
                m_AudioRoot.SetActive(false);
                m_xboxSwitchAccountButton.SetActive(false);
                break;
            #endregion


            #region SAVE DATA SUB FUNCTION
            case ESettingFunction.ManualSave:
                m_descriptionRoot.SetActive(true);
                m_descriptionLabel.text = Localization.Get(descLoc);
                m_mobileControlRoot.SetActive(false);
                m_statsRoot.SetActive(false);
                m_tutorialRoot.SetActive(false);
                m_AudioRoot.SetActive(false);
                m_xboxSwitchAccountButton.SetActive(false);
                break;
            case ESettingFunction.DeleteSaveData:
                m_descriptionRoot.SetActive(true);
                m_descriptionLabel.text = Localization.Get(descLoc);
                m_mobileControlRoot.SetActive(false);
                m_statsRoot.SetActive(false);
                m_tutorialRoot.SetActive(false);
                m_AudioRoot.SetActive(false);
                m_xboxSwitchAccountButton.SetActive(false);
                break;
            case ESettingFunction.ClousSave:
                m_descriptionRoot.SetActive(true);
                m_descriptionLabel.text = Localization.Get(descLoc);
                m_mobileControlRoot.SetActive(false);
                m_statsRoot.SetActive(false);
                m_tutorialRoot.SetActive(false);
                m_AudioRoot.SetActive(false);
                break;
            case ESettingFunction.CloudLoad:
                m_descriptionRoot.SetActive(true);
                m_descriptionLabel.text = Localization.Get(descLoc);
                m_mobileControlRoot.SetActive(false);
                m_statsRoot.SetActive(false);
                m_tutorialRoot.SetActive(false);
                m_AudioRoot.SetActive(false);
                m_xboxSwitchAccountButton.SetActive(false);
                break;
            #endregion

            #region CONTROLS SUB FUNCTION
            // The name and description are read from ControlTypeSettings at the current control
            // type, the same source MobileControlNext and MobileControlPrevious write from.
            case ESettingFunction.MobileControls:
                m_mobileControlRoot.SetActive(true);
                m_mobileControlName.text = Localization.Get(MobileControlsManager.ControlTypeSettings[(int)MobileControlsManager.ControlType].name);
                m_mobileControlDescription.text = Localization.Get(MobileControlsManager.ControlTypeSettings[(int)MobileControlsManager.ControlType].description);

                m_descriptionRoot.SetActive(false);
                m_tutorialRoot.SetActive(false);
                m_statsRoot.SetActive(false);
                m_AudioRoot.SetActive(false);
                m_xboxSwitchAccountButton.SetActive(false);
                break;
            // The vibration button's label is taken from the _SETTINGS_VIBRATION_OFF key while
            // rumble is enabled and from the _ON key while it is disabled. Only the first matching
            // button is updated.
            case ESettingFunction.VibrationControls:
                m_descriptionRoot.SetActive(true);
                m_descriptionLabel.text = Localization.Get(descLoc);
                // Safely updates
                for (int i = 0; i < m_buttonList.Count; ++i)
                {
                    if (m_buttonList[i].Function == ESettingFunction.VibrationControls)
                    {
                        m_buttonList[i].UpdateButtonName(MainGameController.EnableControllerRumble ? 
                            Localization.Get("_SETTINGS_VIBRATION_OFF") : Localization.Get("_SETTINGS_VIBRATION_ON"));
                        break;
                    }
                }
                m_mobileControlRoot.SetActive(false);
                m_tutorialRoot.SetActive(false);
                m_statsRoot.SetActive(false);
                m_AudioRoot.SetActive(false);
                m_xboxSwitchAccountButton.SetActive(false);
                break;
            #endregion
            default:
                m_descriptionRoot.SetActive(true);
                m_descriptionLabel.text = Localization.Get(descLoc);
                m_mobileControlRoot.SetActive(false);
                m_statsRoot.SetActive(false);
                m_tutorialRoot.SetActive(false);
                m_AudioRoot.SetActive(false);
                m_xboxSwitchAccountButton.SetActive(false);
                break;
        }
    }
    


    #region ROOT FUNCTION
    /// <summary>
    /// The store's close callback is assigned before it is shown, so closing it calls CloseStoreUI
    /// and brings this panel back.
    /// </summary>
    public void OpenStoreUI()
    {
        OpenSubUI();
        m_storeUIManager.onCloseUICallback = CloseStoreUI;
        m_storeUIManager.gameObject.SetActive(true);
    }

    #endregion

    #region SAVE DATA SUB FUNCTION

    /// <summary>
    /// Remembers which root button was focused, then writes the save-data entries onto the pool.
    /// With 5 pooled buttons and 4 entries, buttons 0..3 are reused and button 4 is hidden. With 3
    /// pooled buttons and 4 entries, all three are reused and one new button is created.
    /// </summary>
    public void OpenSaveDataSubMenu()
    {
        for (int br = 0; br < m_buttonList.Count; ++br)
        {
            if (UICamera.selectedObject == m_buttonList[br].gameObject)
            {
                prievousRootMenuIndex = br;
            }
        }
        // Focus goes to the first button before the re-initialisation, so it lands on the first
        // sub-menu entry.
        UICamera.selectedObject = m_buttonList[0].gameObject;

        if (m_saveDataSubFunction.Length <= m_buttonList.Count)
        {
            for (int a = 0; a < m_buttonList.Count; ++a)
            {
                if (a < m_saveDataSubFunction.Length)
                {
                    m_buttonList[a].Init(m_saveDataSubFunction[a].function, m_saveDataSubFunction[a].nameLoc, m_saveDataSubFunction[a].descriptionLoc, m_saveDataSubFunction[a].OnClickFunction);
                    m_buttonList[a].gameObject.SetActive(true);
                }
                else
                {
                    m_buttonList[a].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            //create more buttons
            for (int a = 0; a < m_saveDataSubFunction.Length; ++a)
            {
                if (a < m_buttonList.Count)
                {
                    //enable
                    m_buttonList[a].Init(m_saveDataSubFunction[a].function, m_saveDataSubFunction[a].nameLoc, m_saveDataSubFunction[a].descriptionLoc, m_saveDataSubFunction[a].OnClickFunction);
                    m_buttonList[a].gameObject.SetActive(true);
                }
                else
                {
                    GameObject temp = NGUITools.AddChild(m_buttonGrid.gameObject, m_buttonPrefab);
                    temp.SetActive(true);
                    SettingsMenuButton smb = temp.GetComponent<SettingsMenuButton>();
                    smb.Init(m_saveDataSubFunction[a].function, m_saveDataSubFunction[a].nameLoc, m_saveDataSubFunction[a].descriptionLoc, m_saveDataSubFunction[a].OnClickFunction);
                    m_buttonList.Add(smb);
                    m_buttonList[a].gameObject.SetActive(true);
                    m_buttonGrid.repositionNow = true;
                }
            }
        }

        isRootMenu = false;
    }

    /// <summary>
    /// Same pattern as the save-data menu, but VibrationControls entries are skipped. button_index
    /// counts only the buttons actually used, so the visible list has no gaps. For example, entries
    /// [MobileControls, VibrationControls] use button 0 and hide every other button.
    /// </summary>
    public void OpenControlsSubMenu()
    {
        for (int br = 0; br < m_buttonList.Count; ++br)
        {
            if (UICamera.selectedObject == m_buttonList[br].gameObject)
            {
                prievousRootMenuIndex = br;
            }
        }

        int button_index = 0;
        UICamera.selectedObject = m_buttonList[0].gameObject;
        for (int a = 0; a < m_conrolSubFunction.Length; ++a)
        {
            if (m_conrolSubFunction[a].function == ESettingFunction.VibrationControls)
            {
                continue;
            }
            else
            {
                if (button_index < m_buttonList.Count)
                {
                    //enable
                    m_buttonList[button_index].Init(m_conrolSubFunction[a].function, m_conrolSubFunction[a].nameLoc, m_conrolSubFunction[a].descriptionLoc, m_conrolSubFunction[a].OnClickFunction);
                    m_buttonList[button_index].gameObject.SetActive(true);
                    ++button_index;
                }
                else
                {
                    GameObject temp = NGUITools.AddChild(m_buttonGrid.gameObject, m_buttonPrefab);
                    temp.SetActive(true);
                    SettingsMenuButton smb = temp.GetComponent<SettingsMenuButton>();
                    smb.Init(m_conrolSubFunction[a].function, m_conrolSubFunction[a].nameLoc, m_conrolSubFunction[a].descriptionLoc, m_conrolSubFunction[a].OnClickFunction);
                    m_buttonList.Add(smb);
                    m_buttonList[button_index].gameObject.SetActive(true);
                    m_buttonGrid.repositionNow = true;
                    ++button_index;
                }
            }
            
        }

        //Disable the remaining buttons
        for (int a = button_index; a < m_buttonList.Count; ++a)
        {
            m_buttonList[a].gameObject.SetActive(false);
        }

        isRootMenu = false;
    }

    #endregion

    #region Language Sub

    /// <summary>
    /// Records the focused root index so cancel can return to it, then builds the language list.
    /// </summary>
    public void OpenLanguageSubMenu()
    {
        for (int br = 0; br < m_buttonList.Count; ++br)
        {
            if (UICamera.selectedObject == m_buttonList[br].gameObject)
            {
                prievousRootMenuIndex = br;
            }
        }

        RefreshSubLanguageMenu();

        isRootMenu = false;
    }

    #endregion
    /// <summary>
    /// Writes the filtered root entries back onto the pool, creating buttons if the pool is short
    /// and hiding the surplus. It does not set isRootMenu; its callers in Update and Reset do that.
    /// </summary>
    public void ReturnToRootMenu()
    {
        int button_index = 0;
        for (int a = 0; a < m_rootFunction.Length; ++a)
        {
            if (m_rootFunction[a].function == ESettingFunction.Store ||
                m_rootFunction[a].function == ESettingFunction.Quit ||
                m_rootFunction[a].function == ESettingFunction.XboxAccount)
            {
                continue;
            }
            else
            {
                // Reused and newly created buttons both advance button_index, so after the loop it
                // equals the number of root buttons shown.
                if (button_index < m_buttonList.Count)
                {
                    m_buttonList[button_index].Init(m_rootFunction[a].function, m_rootFunction[a].nameLoc, m_rootFunction[a].descriptionLoc, m_rootFunction[a].OnClickFunction);
                    m_buttonList[button_index].gameObject.SetActive(true);
                }
                else
                {
                    GameObject temp = NGUITools.AddChild(m_buttonGrid.gameObject, m_buttonPrefab);
                    temp.SetActive(true);
                    SettingsMenuButton smb = temp.GetComponent<SettingsMenuButton>();
                    smb.Init(m_rootFunction[a].function, m_rootFunction[a].nameLoc, m_rootFunction[a].descriptionLoc, m_rootFunction[a].OnClickFunction);
                    m_buttonList.Add(smb);
                    m_buttonGrid.repositionNow = true;
                }
                ++button_index;
            }
        }
        if (button_index < m_buttonList.Count)
        {
            for (int a = button_index; a < m_buttonList.Count; ++a)
            {
                m_buttonList[a].gameObject.SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// Reached through the store's onCloseUICallback. The panel is restored before the store object
    /// is hidden.
    /// </summary>
    public void CloseStoreUI()
    {
        CloseSubUI();
        m_storeUIManager.gameObject.SetActive(false);
    }

    public void SaveData()
    {
        SaveDataManager.Save();
    }

    /// <summary>
    /// Asks for confirmation with a localized warning. The save data is deleted only from the
    /// delegate given to the confirm menu, not when DeleteData is called.
    /// </summary>
    public void DeleteData()
    {
        GenericUIManager.ShowCancelConfirmMenu(
            Localization.Get("_SETTINGS_DELETE_SAVE_DATA_WARNING"),
            null,
            delegate ()
            {
                SaveDataManager.DeleteData(SaveDataManager.ESaveLoadState.Deleting_Normal);
            }
            );
        
    }

    #region Control Sub

    /// <summary>
    /// Flips the rumble setting and gives a rumble of m_vibrationScale for m_vibrationTime only
    /// when the setting becomes enabled. The vibration button's label is then updated the same way
    /// ShowDescription does it.
    /// </summary>
    public void ToggleVibration()
    {
        MainGameController.EnableControllerRumble = !MainGameController.EnableControllerRumble;
        if (MainGameController.EnableControllerRumble)
        {
            GenericUIManager.PostProcessingManager.DoControllerRumble(m_vibrationScale, m_vibrationTime);
        }
        
        // Safely updates
        for (int i = 0; i < m_buttonList.Count; ++i)
        {
            if (m_buttonList[i].Function == ESettingFunction.VibrationControls)
            {
                m_buttonList[i].UpdateButtonName(MainGameController.EnableControllerRumble ? Localization.Get("_SETTINGS_VIBRATION_OFF") : Localization.Get("_SETTINGS_VIBRATION_ON"));
                break;
            }
        }
    }

    #endregion

    #region Save Data Sub

    /// <summary>
    /// CloudSave and CloudLoad share the same screen and close callback. Show(true) is used for
    /// saving and Show(false) for loading.
    /// </summary>
    public void CloudSave()
    {
        OpenSubUI();
        m_cloudSyncUIManager.gameObject.SetActive(true);
        m_cloudSyncUIManager.onCloseUICallback = CloseCloudUI;
        m_cloudSyncUIManager.Show(true);
    }

    public void CloudLoad()
    {
        OpenSubUI();
        m_cloudSyncUIManager.gameObject.SetActive(true);
        m_cloudSyncUIManager.onCloseUICallback = CloseCloudUI;
        m_cloudSyncUIManager.Show(false);
    }

    /// <summary>
    /// Reached through the cloud screen's close callback. It restores this panel and hides the
    /// cloud screen.
    /// </summary>
    public void CloseCloudUI()
    {
        CloseSubUI();
        m_cloudSyncUIManager.gameObject.SetActive(false);
    }

    #endregion

    public void OpenCheatMenu()
    {
        GenericUIManager.cheatMenu.Show();
    }

    /// <summary>
    /// Moves focus to the first volume slider. The next Update then sees slider focus and sets
    /// selectedSubMenu.
    /// </summary>
    public void AudioSettings()
    {
        UICamera.selectedObject = m_AudioButtonList[0].gameObject;
    }

    /// <summary>
    /// Saving and quitting both happen inside the confirm delegate, with the save first so the data
    /// is written before Application.Quit.
    /// </summary>
    public void SaveAndQuit()
    {
        GenericUIManager.ShowCancelConfirmMenu(
            Localization.Get("_SETTINGS_QUIT_WARNING"),
            null,
            delegate ()
            {
                SaveDataManager.Save();
                Application.Quit();
            }
            );
        
    }

    public void SwitchXBoxAccount()
    {
        
    }

    /// <summary>
    /// Every language switch rebuilds the language list so the buttons are re-initialised after the
    /// new language takes effect.
    /// </summary>
    public void SwitchToEnglish()
    {
        LocalizationLanguage.SwitchLanguage(LocalizationLanguage.ELanguage.en);
        RefreshSubLanguageMenu();
    }

    public void SwitchToFrench()
    {
        LocalizationLanguage.SwitchLanguage(LocalizationLanguage.ELanguage.fr);
        RefreshSubLanguageMenu();
    }

    public void SwitchToGermany()
    {
        LocalizationLanguage.SwitchLanguage(LocalizationLanguage.ELanguage.de);
        RefreshSubLanguageMenu();
    }

    public void SwitchToSpanish()
    {
        LocalizationLanguage.SwitchLanguage(LocalizationLanguage.ELanguage.es);
        RefreshSubLanguageMenu();
    }

    public void SwitchToJapanese()
    {
        LocalizationLanguage.SwitchLanguage(LocalizationLanguage.ELanguage.jp);
        RefreshSubLanguageMenu();
    }

    public void SwitchToChinese()
    {
        LocalizationLanguage.SwitchLanguage(LocalizationLanguage.ELanguage.cn);
        RefreshSubLanguageMenu();
    }

    public void SwitchToKorean()
    {
        LocalizationLanguage.SwitchLanguage(LocalizationLanguage.ELanguage.kr);
        RefreshSubLanguageMenu();
    }

    /// <summary>
    /// Resets focus to the first button, then writes the language entries onto the pool in order.
    /// It grows the pool as needed and hides any surplus buttons.
    /// </summary>
    private void RefreshSubLanguageMenu()
    {
        int button_index = 0;
        UICamera.selectedObject = m_buttonList[0].gameObject;
        for (int a = 0; a < m_languageSubFunction.Length; ++a)
        {
            if (button_index < m_buttonList.Count)
            {
                m_buttonList[button_index].Init(m_languageSubFunction[a].function, m_languageSubFunction[a].nameLoc, m_languageSubFunction[a].descriptionLoc, m_languageSubFunction[a].OnClickFunction);
                m_buttonList[button_index].gameObject.SetActive(true);
                ++button_index;
            }
            else
            {
                GameObject temp = NGUITools.AddChild(m_buttonGrid.gameObject, m_buttonPrefab);
                temp.SetActive(true);
                SettingsMenuButton smb = temp.GetComponent<SettingsMenuButton>();
                smb.Init(m_languageSubFunction[a].function, m_languageSubFunction[a].nameLoc, m_languageSubFunction[a].descriptionLoc, m_languageSubFunction[a].OnClickFunction);
                m_buttonList.Add(smb);
                m_buttonList[button_index].gameObject.SetActive(true);
                m_buttonGrid.repositionNow = true;
                ++button_index;
            }
        }

        for (int a = button_index; a < m_buttonList.Count; ++a)
        {
            m_buttonList[a].gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Handler added to pauseMenuMultiUI.resetCallback in Awake. It forgets the stored root index,
    /// rebuilds the root list and marks the panel as being at root.
    /// </summary>
    public void Reset()
    {
        prievousRootMenuIndex = 0;
        ReturnToRootMenu();
        m_buttonGrid.repositionNow = true;
        isRootMenu = true;
    }
}
