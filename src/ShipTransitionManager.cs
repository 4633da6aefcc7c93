/*
 * A transition shows the root object indexed by its type, waits m_transitionTime seconds in a
 * coroutine on the singleton, then hides that root and calls back.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the ship's transitions. The game is paused while one runs; the finish delegate runs at its
/// end.
/// </summary>
public class ShipTransitionManager : MonoBehaviour
{
    public enum ShipTransitionType
    {
        RacingComplete,
    }

    public delegate void OnFinishDelegate();

    static ShipTransitionManager m_instance;

    [SerializeField]
    GameObject[] m_transitionRoots;
    [SerializeField]
    float m_transitionTime = 2.0f;

    void Awake()
    {
        m_instance = this;
    }

    public static void PlayShipTransition(ShipTransitionType type, OnFinishDelegate onFinish)
    {
        m_instance.StartCoroutine(m_instance.PlayTransition(type, onFinish));
    }

    IEnumerator PlayTransition(ShipTransitionType type, OnFinishDelegate onFinish)
    {
        // Nothing here sets State back from Pause, so resuming play is up to onFinish or the
        // caller.
        MainGameController.State = MainGameController.EState.Pause;
        m_transitionRoots[(int)type].SetActive(true);

        // WaitForSeconds counts scaled time, so a zero timeScale would hold the transition open.
        yield return new WaitForSeconds(m_transitionTime);

        m_transitionRoots[(int)type].SetActive(false);
        if (onFinish != null)
        {
            onFinish();
        }
    }
}
