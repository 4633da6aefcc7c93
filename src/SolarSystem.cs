using UnityEngine;

/// <summary>
/// A solar system the player flies in; things spawn within its visible edge.
/// </summary>
public class SolarSystem : MonoBehaviour
{
    [SerializeField]
    float m_visibleEdgeRadius = 100.0f;

    public float GetVisibleEdgeRadius()
    {
        return m_visibleEdgeRadius;
    }
}
