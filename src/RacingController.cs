/*
 * Runs a timed race through a chain of pooled gates in the current solar system. While no gates
 * exist, Update counts down to a spawn attempt. Spawn places a start gate at a random point and
 * mid gates each a fixed step and turn from the one before, and Update adds the end gate once all
 * the others exist. Gates call PassThroughGate when the player enters them, which starts and
 * extends the race timer; OnRacingFinished shows a result screen and Reset returns every gate to
 * the pool. The gate list, the next index and the race timer are static and are reached through
 * the one instance kept in m_instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class RacingController : MonoBehaviour
{
    [Header("Prefab")]
    [SerializeField] GameObject m_startGatePrefab;
    [SerializeField] GameObject m_midGatePrefab;
    [SerializeField] GameObject m_endGatePrefab;

    [Header("Time")]
    [SerializeField] float m_yieldTimeMin = 10;
    [SerializeField] float m_yieldTimeMax = 10;
    /// <summary>
    /// Seconds the player has after a spawn to reach the start gate before all the gates are taken
    /// away again.
    /// </summary>
    [SerializeField] float m_availableDuration = 30;

    [Header("Race Settings")]
    [SerializeField] float m_distanceBetweenGates;
    /// <summary>
    /// Largest turn in degrees, either side of the previous gate's up direction, used when placing
    /// the next gate m_distanceBetweenGates away.
    /// </summary>
    [SerializeField] float m_degreeBetweenGates;
    [SerializeField] int m_minNodesNumber;
    [SerializeField] int m_maxNodesNumber;
    /// <summary>
    /// Race time given on passing the start gate; m_timeForEachGate is added for each later gate
    /// passed.
    /// </summary>
    [SerializeField] float m_startTime;
    [SerializeField] float m_timeForEachGate;
    /// <summary>
    /// Multiplies the seconds left at the finish to give the bonus value passed to the reward
    /// screen.
    /// </summary>
    [SerializeField] float m_rewardMoolahMultiplier;

    [Header("Audio")]
    [SerializeField] AudioClip m_passingGateSoundEffect;

    [Header("UI")]
    [SerializeField] UILabel					m_timeLebel;
    [SerializeField] string						m_gameOverLoc;
    [SerializeField] string						m_gameCompleteLoc;

    float m_timer;
    float m_durationTimer;
    /// <summary>
    /// Static, so it starts at 0 and IsStarted reads false before any race has run; Reset sets it
    /// to -1.
    /// </summary>
    static float m_raceTimer;
    /// <summary>
    /// Gate count for the current race, end gate included; m_endGateRequested makes sure Update
    /// asks the pool for the end gate only once.
    /// </summary>
    int	m_randomNodesNum;
    bool m_endGateRequested;

    /// <summary>
    /// Stays 0 until the start gate is passed, which is what IsStarted and Update use to tell an
    /// offered race from a running one.
    /// </summary>
    private static int m_nextGateIndex = 0;

    public static int NextGateIndex
    {
        get 
        {
            return m_nextGateIndex;
        }
    }

    private static List<RacingGate>	m_gateList = new List<RacingGate>();

    public static List<RacingGate> gateList
    {
        get { return m_gateList; }
    }

    public static bool IsStarted
    {
        get
        {
            // True only from passing the start gate until the race timer runs out or Reset is
            // called.
            return m_nextGateIndex != 0 && m_raceTimer > 0f;
        }
    }

    private static RacingController m_instance;

	/// <summary>
	/// The start gate lands within half the visible edge radius; a later gate is turned back if it
	/// would fall beyond 0.8 of it.
	/// </summary>
	public const float startSpawnRadiusMultiplier = 0.5f;
	public const float normalGateSpawnRadiusMultiplier = 0.8f;

    void Awake()
    {
        if (m_instance == null)
        {
            m_instance = this;
        }
        else if (m_instance != this)
        {
            // Destroy takes effect at the end of the frame, so the rest of Awake still runs and
            // hides the kept instance's label.
            Destroy(gameObject);
            Debug.LogError("Duplicate " + name + " has been deleted!");
        }

        m_timer = Random.Range(m_yieldTimeMin, m_yieldTimeMax);

        // Reset.
        m_instance.m_timeLebel.gameObject.SetActive(false);
    }

    void Update()
    {
        // Nothing advances outside GamePlay, so every timer here freezes while the game is in any
        // other state.
        if (MainGameController.State != MainGameController.EState.GamePlay) {
            return;
        }
        // Gates present means a race is either offered or running; with none, only the spawn
        // countdown runs.
        if (m_gateList.Count > 0)
        {
            // Add the last gate if we haven't; it is asked for once, as the pool may hand it over frames later.
            if (m_gateList.Count == (m_randomNodesNum - 1) && !m_endGateRequested)
            {
                m_endGateRequested = true;
                AddGate(m_randomNodesNum, m_endGatePrefab, Vector3.zero, Quaternion.identity);
            }

            // During race
            if (m_raceTimer > 0f && (m_nextGateIndex != 0))
            {
                m_instance.m_timeLebel.gameObject.SetActive(true);

                m_raceTimer -= Time.deltaTime;
                m_timeLebel.text = m_raceTimer.ToString("F2");

                // A value at or below zero makes OnRacingFinished show the game-over screen with
                // no reward, then clear the race.
                if (m_raceTimer <= 0f)
                {
                    // Reset the RaceTimer after passing is over the time limit.
                    OnRacingFinished(m_raceTimer, m_gateList.Count);
                }
            }
            else   // before passing the first gate after appear.
            {
                // The start gate was not reached within m_availableDuration, so the offered race
                // is removed without a result screen.
                m_durationTimer -= Time.deltaTime;
                if (m_durationTimer <= 0f)
                {
                    Reset();
                }
            }
        }
        else
        {
            m_timer -= Time.deltaTime;
            if (m_timer <= 0f)
            {
				// A spawn needs that radar upgrade entry above zero; the wait restarts whether or
				// not a race was spawned.
				if (RadarManager.RadarUpgrades [16] > 0f) 
				{
					Spawn ();
				}
                m_timer = Random.Range(m_yieldTimeMin, m_yieldTimeMax);
            }
        }
    }

    /// <summary>
    /// Shows the result screen and then clears the race. Any time left above zero counts as a
    /// completed race.
    /// </summary>
    void OnRacingFinished(float raceLeftTime, float nodeNum)
    {
        if (raceLeftTime <= 0f)
        {
            // Out of time: empty stats and no reward.
            RewardScreenUIManager.Show(Localization.Get(m_instance.m_gameOverLoc), new RewardScreenUIManager.RewardStruct[] { }, 0, 0f, 0);
        }
		else
        {
            RewardScreenUIManager.RewardStruct[] rewardStruct = new RewardScreenUIManager.RewardStruct[2];
            rewardStruct[0].statName  = Localization.Get("_RACING_TIME_REMAINING");
            rewardStruct[0].statValue = raceLeftTime.ToString("F2") + " s";
            rewardStruct[1].statName  = Localization.Get("_RACING_CHECKPOINTS");
            rewardStruct[1].statValue = nodeNum.ToString();

            // Example: 6 gates, a production boost of 2 and a level multiplier of 1.5 give 18;
            // with m_rewardMoolahMultiplier 2 and 4.5 s left, the bonus value passed is 9.
            float rewardMoolah = nodeNum * ExecutiveManager.TotalProductionBoost * LevelDataFile.GetTargetLevelData(ExperienceManager.CurrentLevel).enemyAwardAddedMultiplier;
            RewardScreenUIManager.Show(Localization.Get(m_instance.m_gameCompleteLoc), rewardStruct, rewardMoolah, m_rewardMoolahMultiplier * raceLeftTime, 0);
			StatisticManager.IncrementStat (StatisticManager.StatType.STAT_RaceCompleted, 1);
        }

        Reset();
    }

    void OnEnable()
    {
        // Trigger this function once the program is back from pause state.
        if (MainGameController.State != MainGameController.EState.Pause && IsStarted)
        {
            // A race in progress is dropped rather than continued when the controller is enabled
            // again outside Pause.
            Reset();
        }
    }

    /// <summary>
    /// Returns every gate to the pool and puts the race state back to its idle values. It does not
    /// touch m_timer, so the next spawn wait is whatever Spawn last set.
    /// </summary>
    public static void Reset()
    {
        m_instance.m_timeLebel.gameObject.SetActive(false);

        for (int i = 0; i < m_gateList.Count; i++)
        {
			m_gateList[i].Release();
        }
        m_gateList.Clear();

        m_nextGateIndex = 0;
        // -1 keeps IsStarted false and keeps Update out of the race branch.
        m_raceTimer = -1f;
        m_instance.m_endGateRequested = false;
    }

    public static void Spawn()
    {
        // Starts the window in which the start gate must be reached.
        m_instance.m_durationTimer = m_instance.m_availableDuration;

        if (m_instance.transform.parent != GenericUIManager.MenuRoots[2].root.transform)
        {
            m_instance.transform.SetParent(GenericUIManager.MenuRoots[2].root.transform);
        }
        // The int overload excludes its upper bound, so the +1 makes the maximum reachable: min 4
        // and max 6 give 4, 5 or 6 gates.
        m_instance.m_randomNodesNum = Random.Range(m_instance.m_minNodesNumber, m_instance.m_maxNodesNumber + 1);


        // Init spawn pos and rot of first gate
        Vector3 spawnPos = Vector3.zero;
        Quaternion spawnRot = Quaternion.identity;

        // Adds every gate but the end one, which Update adds once the list holds m_randomNodesNum
        // - 1 gates. With a count of 1 this adds nothing, the list stays empty and no race is
        // offered.
        for (int i = 0; i < m_instance.m_randomNodesNum - 1; i++)
		{
			if (i == 0)
			{
				spawnPos = Random.insideUnitCircle * (SolarSystemManager.CurrentSolarSystem.GetVisibleEdgeRadius() * startSpawnRadiusMultiplier);
                // The int overload gives a whole angle from 0 to 359.
                spawnRot = Quaternion.Euler(0f, 0f, Random.Range(0, 360));
			}

            GameObject prefab;
            if (i == 0)
            {
                prefab = m_instance.m_startGatePrefab;
            }
            else
            {
                prefab = m_instance.m_midGatePrefab;
            }

            // Mid gates are handed the start gate's position and rotation, but AddGate moves each
            // one out beyond the gate before it.
            m_instance.AddGate(m_instance.m_randomNodesNum, prefab, spawnPos, spawnRot);
        }

        // Restarts the wait that runs after this race is cleared.
        m_instance.m_timer = Random.Range(m_instance.m_yieldTimeMin, m_instance.m_yieldTimeMax);

        // Reset race and show first item
        m_nextGateIndex = 0;
        // If the pool fell back to the async path the list is still empty here; the callback shows the next gate.
        if (m_gateList.Count > 0)
            m_gateList[m_nextGateIndex].IsNext();

        Advisor.Instance.QueueDialog(AdvisorDataFile.Data.GetTutorial(AdvisorDataFile.ETutorialType.RacingTutorial));
    }

    /// <summary>
    /// Takes a gate from the pool, numbers it by its place in the list and adds it; from the second
    /// gate on, it places the new gate relative to the previous one and turns that previous gate to
    /// face it. When the pool has no free instance, the same steps run in a callback once one is
    /// generated.
    /// </summary>
    void AddGate(int randomNodes, GameObject prefab, Vector3 spawnPos, Quaternion spawnRot) 
	{
		// A null result means no instance was free; the gate is then generated asynchronously.
		PooledObject gate = ObjectPoolManager.GetObjectInstance(prefab.name, SolarSystemManager.CurrentSolarSystem.transform, spawnPos, spawnRot, prefab.transform.localScale);
		if(gate == null)
		{
			ObjectPoolManager.GenerateObjectInstanceAsync(prefab.name, SolarSystemManager.CurrentSolarSystem.transform, spawnPos, spawnRot, prefab.transform.localScale,
				delegate(PooledObject callbackObj) 
				{
					gate = callbackObj;
					if(gate != null)							
					{								
						RacingGate middleGate = gate.GetComponent<RacingGate>();

						// The index is the list count when the callback runs, so gates are
						// numbered in the order they arrive.
						middleGate.index = m_gateList.Count;
						middleGate.totalNodeCount = randomNodes;
						middleGate.Init();
						// Only the start gate is shown at first; PassThroughGate shows the rest
						// when the start gate is passed.
						middleGate.gameObject.SetActive(m_gateList.Count == 0);
						m_gateList.Add(middleGate);

						// set the rotation of last gate
						int lastGateIndex = m_gateList.Count - 2;
						if (lastGateIndex >= 0)
						{
                            // Generate next spawn spot since this gate was already generated before Generate the last gate.
                            float spawnAngle = Random.Range(-m_instance.m_degreeBetweenGates, m_instance.m_degreeBetweenGates);
                            Vector3 spawnOffset = Quaternion.Euler(0f, 0f, spawnAngle) * m_gateList[lastGateIndex].transform.up * m_instance.m_distanceBetweenGates;
                            spawnPos = spawnOffset + m_gateList[lastGateIndex].transform.position;
							spawnRot = Quaternion.LookRotation(Vector3.forward, Quaternion.Euler(0f, 0f, spawnAngle) * m_gateList[lastGateIndex].transform.up);

                            // Check if the spawn spot is out of the galaxy
                            if (spawnPos.sqrMagnitude > (SolarSystemManager.CurrentSolarSystem.GetVisibleEdgeRadius() * normalGateSpawnRadiusMultiplier) * (SolarSystemManager.CurrentSolarSystem.GetVisibleEdgeRadius() * normalGateSpawnRadiusMultiplier))
                            {   // It is out of the galaxy.
                                // Too far out: the turn is set to the full allowed angle, its side
                                // taken from the sign of AngleSigned, and the position worked out
                                // again; it is not checked a second time.
                                var dir = SolarSystemGenerator.AngleSigned(m_gateList[lastGateIndex].transform.position, m_gateList[lastGateIndex].transform.up, Vector3.forward);
                                spawnAngle = Mathf.Sign(dir) * m_instance.m_degreeBetweenGates;
                                spawnOffset = Quaternion.Euler(0f, 0f, spawnAngle) * m_gateList[lastGateIndex].transform.up * m_instance.m_distanceBetweenGates;
                                spawnPos = spawnOffset + m_gateList[lastGateIndex].transform.position;
                                spawnRot = Quaternion.LookRotation(Vector3.forward, Quaternion.Euler(0f, 0f, spawnAngle) * m_gateList[lastGateIndex].transform.up);
                            }

                            // The previous gate is given the same rotation as the new one, so each
                            // gate points along the path toward the next.
                            m_gateList[lastGateIndex].transform.rotation = spawnRot;

                            // Set the number text on the gate based on index.
                            m_gateList[lastGateIndex].Init();

							m_gateList[m_gateList.Count - 1].transform.position = spawnPos;
							m_gateList[m_gateList.Count - 1].transform.rotation = spawnRot;

							// Set the number text on the gate.
							m_gateList[m_gateList.Count - 1].Init();
						}

						// Init above recolours the gates, so the expected one is shown as next again.
						m_gateList[m_nextGateIndex].IsNext();
					}
				}
			);
		}
		else
		{
			RacingGate middleGate = gate.GetComponent<RacingGate>();

			middleGate.index = m_gateList.Count;
			middleGate.totalNodeCount = randomNodes;
			middleGate.Init();
			middleGate.gameObject.SetActive(m_gateList.Count == 0);
			m_gateList.Add(middleGate);

			// set the rotation of last gate
			int lastGateIndex = m_gateList.Count - 2;
			// Example: with a distance of 10 and 30 degrees, the new gate lands 10 units from the
			// previous one along its up direction turned by a random angle from -30 to 30.
			if (lastGateIndex >= 0)
			{
				// Generate next spawn spot since this gate was already generated before Generate the last gate.
				float spawnAngle = Random.Range(-m_instance.m_degreeBetweenGates, m_instance.m_degreeBetweenGates);
				Vector3 spawnOffset = Quaternion.Euler(0f, 0f, spawnAngle) * m_gateList[lastGateIndex].transform.up * m_instance.m_distanceBetweenGates;
				spawnPos = spawnOffset + m_gateList[lastGateIndex].transform.position;
				spawnRot = Quaternion.LookRotation(Vector3.forward, Quaternion.Euler(0f, 0f, spawnAngle) * m_gateList[lastGateIndex].transform.up);

				// Check if the spawn spot is out of the galaxy
				if (spawnPos.sqrMagnitude > (SolarSystemManager.CurrentSolarSystem.GetVisibleEdgeRadius() * normalGateSpawnRadiusMultiplier) * (SolarSystemManager.CurrentSolarSystem.GetVisibleEdgeRadius() * normalGateSpawnRadiusMultiplier))
				{   // It is out of the galaxy.
					var dir = SolarSystemGenerator.AngleSigned(m_gateList[lastGateIndex].transform.position, m_gateList[lastGateIndex].transform.up, Vector3.forward);
					spawnAngle = Mathf.Sign(dir) * m_instance.m_degreeBetweenGates;
					spawnOffset = Quaternion.Euler(0f, 0f, spawnAngle) * m_gateList[lastGateIndex].transform.up * m_instance.m_distanceBetweenGates;
					spawnPos = spawnOffset + m_gateList[lastGateIndex].transform.position;
					spawnRot = Quaternion.LookRotation(Vector3.forward, Quaternion.Euler(0f, 0f, spawnAngle) * m_gateList[lastGateIndex].transform.up);
				}

				m_gateList[lastGateIndex].transform.rotation = spawnRot;

				// Set the number text on the gate based on index.
				m_gateList[lastGateIndex].Init();

				// The new gate arrived at the position its caller passed; it is moved to the spot
				// worked out above.
				m_gateList[m_gateList.Count - 1].transform.position = spawnPos;
				m_gateList[m_gateList.Count - 1].transform.rotation = spawnRot;

				// Set the number text on the gate.
				m_gateList[m_gateList.Count - 1].Init();
			}
		}
    }

    /// <summary>
    /// Accepts a gate only when its index is the one due next and returns whether it did. The start
    /// gate starts the timer and shows the other gates; each later gate adds time; the last gate in
    /// the list ends the race through a ship transition.
    /// </summary>
    public static bool PassThroughGate(RacingGate gate)
    {
        if (gate.index == m_nextGateIndex)
        {
            // Goes to next gate.
            m_nextGateIndex++;

            // Reset the Race Timer.
            if (m_nextGateIndex < m_gateList.Count)
            {
                // The start gate was just passed, so the race timer starts here instead of being
                // extended.
                if (m_nextGateIndex == 1)
                {
                    m_raceTimer = m_instance.m_startTime;

                    // Show the remaining gates.
                    for (int i = 1; i < m_gateList.Count; i++) {
                        m_gateList[i].gameObject.SetActive(true);
                    }
                }
                else
                {   
                    m_raceTimer += m_instance.m_timeForEachGate;
                }

                m_gateList[m_nextGateIndex].IsNext();
            }
            else
            {
                // Passed all gate and is going to reset the race.
                float timeRecord = m_raceTimer;
                // The timer and count are held in locals for the transition callback, which runs
                // later and sets GamePlay before showing the result.
                float nodeRecord = m_gateList.Count;

                ShipTransitionManager.PlayShipTransition(ShipTransitionManager.ShipTransitionType.RacingComplete, new ShipTransitionManager.OnFinishDelegate(delegate
                {
                    MainGameController.State = MainGameController.EState.GamePlay;
                    m_instance.OnRacingFinished(timeRecord, nodeRecord);
                }));
            }

			// Pitch rises as time runs low. With m_startTime 10: 10 s left gives 1, played at 0.5;
			// 3 s left gives 1.7, played at 0.85; 20 s left clamps to 0.2, played at 0.1.
			float pitch = 2f - Mathf.Clamp(m_raceTimer / m_instance.m_startTime, 0f, 1.8f);
            SoundManager.Play2DSound(m_instance.m_passingGateSoundEffect, 1f, false, pitch / 2f, 0f, 0f, SoundManager.EImportantLevel.Low);

            return true;
        }

        // A gate entered out of order is ignored and is not marked as passed.
        return false;
    }

    void OnDrawGizmos()
    {
        if (Application.isPlaying)
        {
			Gizmos.color = Color.red;
            
			if(SolarSystemManager.CurrentSolarSystemIndex != -1)
			{
				// Shows the boundary beyond which a new gate is turned back, and only while a
				// solar system is current.
				Gizmos.DrawWireSphere(Vector3.zero, SolarSystemManager.CurrentSolarSystem.GetVisibleEdgeRadius() * normalGateSpawnRadiusMultiplier);
			}
        }
    }
}
