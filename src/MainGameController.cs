using UnityEngine;

/// <summary>
/// The larger game's master controller: it starts in kPreStart, enters GamePlay once started, holds
/// the game's managers as children and opens the pause menu on the pad's Start during play.
/// </summary>
public class MainGameController : MonoBehaviour
{
    public enum EState
    {
        kPreStart,
        GamePlay,
        Pause,
    }

    static MainGameController m_instance;
    static EState m_state = EState.kPreStart;
    static bool m_enableControllerRumble = true;

    NBInput m_input;
    // The frame the pause menu last opened or closed, so one Start press can't do both.
    int m_pauseMenuFrame = -1;

    public static bool Exists
    {
        get { return m_instance != null; }
    }

    public static EState State
    {
        get { return m_state; }
        set { m_state = value; }
    }

    public static bool EnableControllerRumble
    {
        get { return m_enableControllerRumble; }
        set { m_enableControllerRumble = value; }
    }

    void Awake()
    {
        m_instance = this;
        m_state = EState.kPreStart;
        m_input = GetComponent<NBInput>();
    }

    void Start()
    {
        State = EState.GamePlay;
    }

    void Update()
    {
        if (State == EState.GamePlay && m_input.GetButtonDown(NBInputManager.EButton.Start) && Time.frameCount != m_pauseMenuFrame)
        {
            ShowPauseMenu(true);
        }
    }

    public static void MakeChildOf(GameObject child)
    {
        child.transform.SetParent(m_instance.transform);
    }

    /// <summary>
    /// Opening pauses the game and returns the pause menu to its start through its reset callback;
    /// closing goes back to play.
    /// </summary>
    public static void ShowPauseMenu(bool show)
    {
        m_instance.m_pauseMenuFrame = Time.frameCount;
        State = show ? EState.Pause : EState.GamePlay;
        GenericUIManager.pauseMenuMultiUI.gameObject.SetActive(show);
        if (show && GenericUIManager.pauseMenuMultiUI.resetCallback != null)
        {
            GenericUIManager.pauseMenuMultiUI.resetCallback();
        }
    }
}
