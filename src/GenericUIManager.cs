using System;
using UnityEngine;

/// <summary>
/// The UI hub: the menu roots, the pause menu, the cancel/confirm dialog, the feedback effects and
/// the cheat menu. The static members all read m_instance, so they need its Awake to have run.
/// </summary>
public class GenericUIManager : MonoBehaviour
{
    [Serializable]
    public struct MenuRoot
    {
        public GameObject root;
    }

    static GenericUIManager m_instance;

    [SerializeField]
    MenuRoot[] m_menuRoots;
    [SerializeField]
    MultiUI m_pauseMenuMultiUI;
    [SerializeField]
    PostProcessingManager m_postProcessingManager;
    [SerializeField]
    CheatMenu m_cheatMenu;

    [Header("Cancel Confirm Menu")]
    [SerializeField]
    GameObject m_cancelConfirmRoot;
    [SerializeField]
    UILabel m_cancelConfirmLabel;

    Action m_cancelCallback;
    Action m_confirmCallback;

    public static MenuRoot[] MenuRoots
    {
        get { return m_instance.m_menuRoots; }
    }

    public static MultiUI pauseMenuMultiUI
    {
        get { return m_instance.m_pauseMenuMultiUI; }
    }

    public static PostProcessingManager PostProcessingManager
    {
        get { return m_instance.m_postProcessingManager; }
    }

    public static CheatMenu cheatMenu
    {
        get { return m_instance.m_cheatMenu; }
    }

    public static bool CancelConfirmShown
    {
        get { return m_instance.m_cancelConfirmRoot.activeSelf; }
    }

    void Awake()
    {
        m_instance = this;
    }

    /// <summary>
    /// Shows the message with Cancel and Confirm; either closes the dialog and runs its callback, if
    /// one was given.
    /// </summary>
    public static void ShowCancelConfirmMenu(string message, Action cancel, Action confirm)
    {
        m_instance.m_cancelCallback = cancel;
        m_instance.m_confirmCallback = confirm;
        m_instance.m_cancelConfirmLabel.text = message;
        m_instance.m_cancelConfirmRoot.SetActive(true);
    }

    public void CancelPressed()
    {
        CloseCancelConfirmMenu(m_cancelCallback);
    }

    public void ConfirmPressed()
    {
        CloseCancelConfirmMenu(m_confirmCallback);
    }

    void CloseCancelConfirmMenu(Action callback)
    {
        m_cancelConfirmRoot.SetActive(false);
        m_cancelCallback = null;
        m_confirmCallback = null;
        if (callback != null)
        {
            callback();
        }
    }
}
