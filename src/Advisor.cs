/*
 * Dialogs wait in a queue and appear one at a time: QueueDialog starts the label only when it is
 * hidden, Update counts the shown dialog down, and ShowNextDialog takes the next one or hides the
 * label once the queue is empty.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows queued tutorial dialogs one at a time in its label, each for m_dialogDuration seconds.
/// </summary>
public class Advisor : Utility.Singleton<Advisor>
{
    [SerializeField]
    UILabel m_dialogLabel;
    [SerializeField]
    float m_dialogDuration = 5.0f;

    Queue<string> m_dialogQueue = new Queue<string>();
    float m_dialogTimer;

    public void QueueDialog(string dialog)
    {
        m_dialogQueue.Enqueue(dialog);
        // A visible label means a dialog is running, so the new one waits until Update's timer
        // runs out.
        if (!m_dialogLabel.gameObject.activeSelf)
        {
            ShowNextDialog();
        }
    }

    void Update()
    {
        if (m_dialogLabel.gameObject.activeSelf)
        {
            m_dialogTimer -= Time.deltaTime;
            if (m_dialogTimer <= 0.0f)
            {
                ShowNextDialog();
            }
        }
    }

    void ShowNextDialog()
    {
        if (m_dialogQueue.Count > 0)
        {
            m_dialogLabel.text = m_dialogQueue.Dequeue();
            m_dialogLabel.gameObject.SetActive(true);
            m_dialogTimer = m_dialogDuration;
        }
        else
        {
            m_dialogLabel.gameObject.SetActive(false);
        }
    }
}
