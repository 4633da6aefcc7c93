// Stand-in for NGUI's controls: EventDelegate (a target and a method name, run by reflection), the
// onClick lists of UIButton and UIEventTrigger (run on OnClick), UISlider's value, UIPlayTween (prints
// the tween it plays), UIGrid (lays its active children out in a column) and NGUITools.AddChild.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AnimationOrTween
{
    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }
}

[Serializable]
public class EventDelegate
{
    public MonoBehaviour target;
    public string methodName = "";

    public EventDelegate()
    {
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public void Execute()
    {
        if (target != null && Engine.HasMessage(target, methodName))
        {
            Engine.Call(target, methodName, null);
        }
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate del in list.ToArray())
        {
            del.Execute();
        }
    }
}

public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        EventDelegate.Execute(onClick);
    }
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        EventDelegate.Execute(onClick);
    }
}

public class UISlider : MonoBehaviour
{
    [SerializeField]
    float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp(value, 0f, 1f); }
    }
}

public class UIPlayTween : MonoBehaviour
{
    public AnimationOrTween.Direction playDirection = AnimationOrTween.Direction.Forward;
    bool m_isForward;

    /// <summary>
    /// Only prints the direction; NGUI's UIPlayTween plays the tweens on its target object.
    /// </summary>
    public void Play(bool forward)
    {
        AnimationOrTween.Direction dir = forward ? playDirection : (AnimationOrTween.Direction)(-(int)playDirection);
        m_isForward = dir == AnimationOrTween.Direction.Toggle ? !m_isForward : dir == AnimationOrTween.Direction.Forward;
        Console.WriteLine("[tween] " + name + " plays " + (m_isForward ? "forward" : "in reverse"));
    }
}

public class UIGrid : MonoBehaviour
{
    public float cellHeight = 40f;
    public bool repositionNow;

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            int row = 0;
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);
                if (child.gameObject.activeSelf)
                {
                    child.localPosition = new Vector3(0f, -row * cellHeight, 0f);
                    row++;
                }
            }
        }
    }
}

public static class NGUITools
{
    /// <summary>A clone of the prefab under the parent, at the parent's origin.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = UnityEngine.Object.Instantiate(prefab);
        go.name = prefab.name;
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        return go;
    }
}
