/*
 * One gate of a race: it shows its countdown number, colours itself as other, next or passed, and
 * hands player entries to RacingController, which decides whether this was the gate due next.
 */
using UnityEngine;

public class RacingGate : MonoBehaviour 
{
    [SerializeField] Renderer[] m_colorChangingComponent;

    [SerializeField] Color m_passedGateColor;
    [SerializeField] Color m_nextGateColor;
    [SerializeField] Color m_otherGateColor;
    [SerializeField] TextMesh[] m_gateNumber;

    /// <summary>
    /// Set on an accepted entry and cleared by Init; index and totalNodeCount are assigned by
    /// RacingController before Init runs.
    /// </summary>
    [System.NonSerialized] public bool passed;
    [System.NonSerialized] public int index;
    [System.NonSerialized] public int totalNodeCount;

    private PooledObject m_pooledObj;

    public void Init()
    {
        passed = false;

        for (int i = 0; i < m_colorChangingComponent.Length; i++)
        {
            m_colorChangingComponent[i].material.color = m_otherGateColor;
        }

        for (int i = 0; i < m_gateNumber.Length; i++)
        {
            // Numbers count down along the race: with 5 gates, index 0 shows 5 and index 4 shows
            // 1.
            m_gateNumber[i].text = (totalNodeCount - index).ToString();
			// Keeps the text upright in world space whatever the gate's rotation.
			m_gateNumber[i].transform.rotation = Quaternion.LookRotation(Vector3.forward, Vector3.up);
		}
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Player"))
        {
            // Only an entry the controller accepts recolours the gate as passed.
            if (RacingController.PassThroughGate(this))
            {
                passed = true;
                for (int i = 0; i < m_colorChangingComponent.Length; i++)
                {
                    m_colorChangingComponent[i].material.color = m_passedGateColor;
                }
            }
        }
    }

    public void IsNext()
    {
        for (int i = 0; i < m_colorChangingComponent.Length; i++)
        {
            m_colorChangingComponent[i].material.color = m_nextGateColor;
        }
    }

	public void Release()
	{
		// The PooledObject is looked up once and then kept for later releases.
		if(m_pooledObj == null)
		{
			m_pooledObj = GetComponent<PooledObject>();
		}
		m_pooledObj.ReleaseInstance();
	}
}
