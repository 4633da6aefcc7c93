/*
 * Scrolls layers of background tiles past the play area in steps of screen pixels, drawing tiles
 * from one pool per layer. Each UpdateBackground call scales the given distance per layer and
 * spawns a tile whenever a layer has covered its spawn spacing. It places that tile one spacing
 * behind the previous one with a sideways offset, then moves every active tile and hides those
 * that passed the far edge. Reset hides all tiles, clears each layer's run-time fields and
 * pre-scrolls the screen; Awake builds the pools first because Reset indexes them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TamagotchiBackgroundManager : MonoBehaviour {

	/// <summary>
	/// Half of this, 32, is the centre-to-edge distance, and it is used for vertical and horizontal
	/// layers alike.
	/// </summary>
	private const int ScreenPixelHeight = 64;

	[SerializeField]
	private GameObject m_gamePlayRoot;

	/// <summary>
	/// One layer's settings; the NonSerialized fields are per-run state that Reset initialises.
	/// Because this is a struct, the code edits entries in place through m_backgrounds[j] rather
	/// than through a copy.
	/// </summary>
	[Serializable]
	public struct BackgroundSettings
	{
		public GameObject backgroundPrefab;
		public float movingSpeedMultiplier;
		public float backgroundMoveRange;
		public float backgroundDroppingFrequency;
		public bool isContinuous;
		public float backgroundDirectionChangePossibility;
		public EBackgroundMovementType movingDirection;

		[NonSerialized]
		public float m_backgroundMovedPixel;
		[NonSerialized]
		public int m_backgroundLastPixel;
		[NonSerialized]
		public int m_backgroundDirection;
		[NonSerialized]
		public int m_backgroundLastSpawnIndex;
	}

	[SerializeField]
	private BackgroundSettings[] m_backgrounds = new BackgroundSettings[0];

	#region _______ Run-time private fields ______________________________

	/// <summary>
	/// Pools of spawned tiles, one list per layer at the same index as m_backgrounds; an inactive
	/// tile is free for reuse.
	/// </summary>
	private List<List<GameObject>> m_backgroundList = new List<List<GameObject>>();

	#endregion

	public enum EBackgroundMovementType
	{
		Up2Down,
		Down2Up,
		Right2Left,
		Left2Right
	}

	void Awake()
	{
		for (int i = 0; i < m_backgrounds.Length; i++) 
		{
			m_backgroundList.Add(new List<GameObject>());
			// The prefab is kept inactive as a template, so its clones start inactive and are
			// activated when spawned.
			m_backgrounds[i].backgroundPrefab.SetActive(false);
		}
		Reset();
	}

	public void UpdateBackground(float pixel)
	{
		float pixelValue = Mathf.Abs (pixel);

		for (int j = 0; j < m_backgrounds.Length; j++) 
		{
			pixel = pixelValue * m_backgrounds[j].movingSpeedMultiplier;
			// The fractional remainder stays in m_backgroundMovedPixel, so slow layers still spawn
			// across several calls; e.g. multiplier 0.25 and spacing 4 give one tile every 16
			// input pixels.
			m_backgrounds[j].m_backgroundMovedPixel += pixel;

			// This is a while loop, so a large step spawns several tiles in one call, each chained
			// behind the one before.
			while (m_backgrounds[j].m_backgroundMovedPixel >= m_backgrounds[j].backgroundDroppingFrequency) 
			{
				m_backgrounds[j].m_backgroundMovedPixel -= m_backgrounds[j].backgroundDroppingFrequency;

				int spawnIndex = -1;

				for (int i = 0; i < m_backgroundList[j].Count; i++) 
				{
					if (!m_backgroundList[j][i].activeSelf) {
						spawnIndex = i;
						break;
					}
				}

				// When no free tile is in the pool, the pool grows by one clone, parented under
				// the gameplay root at unit scale.
				if (spawnIndex == -1) 
				{
					GameObject item = GameObject.Instantiate(m_backgrounds[j].backgroundPrefab);

					item.transform.parent = m_gamePlayRoot.transform;
					item.transform.localScale = new Vector3(1, 1, 1);
					item.SetActive(true);
					m_backgroundList[j].Add(item);
					spawnIndex = m_backgroundList[j].Count - 1;
				}

				// enable the object
				m_backgroundList[j][spawnIndex].SetActive(true);

				int currentPixel;
				if (m_backgrounds[j].isContinuous) {
					
					// This is a random walk. On a reroll the direction becomes the sign of a value
					// from -1 to 1 shifted half a step toward the old direction, so an old
					// direction of +1 stays +1 about three times in four. Mathf.Sign gives 1 for
					// zero, so a reroll never yields 0.
					if (UnityEngine.Random.value < m_backgrounds[j].backgroundDirectionChangePossibility)
					{
						if (m_backgrounds[j].backgroundMoveRange == 0)
						{
							m_backgrounds[j].m_backgroundDirection = 0;
						}
						else
						{
							m_backgrounds[j].m_backgroundDirection = (int)Mathf.Sign(UnityEngine.Random.Range(-1f, 1f) + 0.5f * m_backgrounds[j].m_backgroundDirection);
						}
					}
					currentPixel = m_backgrounds[j].m_backgroundLastPixel + m_backgrounds[j].m_backgroundDirection;
					// Stepping outside ±backgroundMoveRange reverses the direction and steps the
					// other way instead; e.g. range 2, last 2 and direction +1 give 3, so the
					// direction becomes -1 and the offset 1.
					if (currentPixel > m_backgrounds[j].backgroundMoveRange || currentPixel < -m_backgrounds[j].backgroundMoveRange) {

						m_backgrounds[j].m_backgroundDirection = -m_backgrounds[j].m_backgroundDirection;
						currentPixel = m_backgrounds[j].m_backgroundLastPixel + m_backgrounds[j].m_backgroundDirection;
					}

				} else {
					// Non-continuous layers pick an independent offset for each spawn. The cast
					// truncates toward zero, so for range 2 about half of all picks give 0.
					currentPixel = (int)UnityEngine.Random.Range(-m_backgrounds[j].backgroundMoveRange, m_backgrounds[j].backgroundMoveRange);
				}

				m_backgrounds[j].m_backgroundLastPixel = currentPixel;

				// assign it with suitable position
				switch (m_backgrounds[j].movingDirection) 
				{
				case EBackgroundMovementType.Up2Down:

					// After Reset there is no previous tile, so the first one starts just past the
					// edge, at 32 plus the spacing from centre. Later tiles go one spacing beyond
					// the last spawned tile, which keeps them evenly spaced.
					if (m_backgrounds[j].m_backgroundLastSpawnIndex == -1) {
						m_backgroundList [j] [spawnIndex].transform.localPosition = new Vector3 (currentPixel, 
						                                                              (ScreenPixelHeight / 2f) 
						                                                              + m_backgrounds[j].backgroundDroppingFrequency, 
						                                                              0);

					} else {
						m_backgroundList [j] [spawnIndex].transform.localPosition = new Vector3 (currentPixel, 
						                                                              m_backgroundList [j] [m_backgrounds [j].m_backgroundLastSpawnIndex].transform.localPosition.y 
						                                                              + m_backgrounds [j].backgroundDroppingFrequency, 
						                                                              0);
					}

					break;

				case EBackgroundMovementType.Down2Up:

					if (m_backgrounds[j].m_backgroundLastSpawnIndex == -1) 
					{
						m_backgroundList [j] [spawnIndex].transform.localPosition = new Vector3 (currentPixel, 
						                                                              -( (ScreenPixelHeight / 2f) 
						                                                              + m_backgrounds[j].backgroundDroppingFrequency), 
						                                                              0);
					}
					else
					{
						m_backgroundList [j] [spawnIndex].transform.localPosition = new Vector3 (currentPixel, 
						                                                              m_backgroundList [j] [m_backgrounds [j].m_backgroundLastSpawnIndex].transform.localPosition.y 
						                                                              - m_backgrounds [j].backgroundDroppingFrequency, 
						                                                              0);
					}

					break;

				case EBackgroundMovementType.Left2Right:

					if (m_backgrounds[j].m_backgroundLastSpawnIndex == -1) 
					{
						// Horizontal layers reuse the same edge distance on x and put the offset
						// on y.
						m_backgroundList [j] [spawnIndex].transform.localPosition = new Vector3 (-( (ScreenPixelHeight / 2f) 
						                                                              + m_backgrounds[j].backgroundDroppingFrequency), 
						                                                              currentPixel, 
						                                                              0);
					}
					else
					{
						m_backgroundList [j] [spawnIndex].transform.localPosition = new Vector3 (m_backgroundList [j] [m_backgrounds [j].m_backgroundLastSpawnIndex].transform.localPosition.x 
						                                                              - m_backgrounds [j].backgroundDroppingFrequency, 
						                                                              currentPixel, 
						                                                              0);
					}

					break;

				case EBackgroundMovementType.Right2Left:
					
					if (m_backgrounds[j].m_backgroundLastSpawnIndex == -1) 
					{
						m_backgroundList [j] [spawnIndex].transform.localPosition = new Vector3 ( (ScreenPixelHeight / 2f) 
						                                                              + m_backgrounds[j].backgroundDroppingFrequency, 
						                                                              currentPixel, 
						                                                              0);
					}
					else
					{
						m_backgroundList [j] [spawnIndex].transform.localPosition = new Vector3 (m_backgroundList [j] [m_backgrounds [j].m_backgroundLastSpawnIndex].transform.localPosition.x 
						                                                              + m_backgrounds [j].backgroundDroppingFrequency, 
						                                                              currentPixel, 
						                                                              0);
					}

					break;
				}

				// Remembered so the next spawn chains from this tile's current position.
				m_backgrounds[j].m_backgroundLastSpawnIndex = spawnIndex;
			}

			//  Move existing items according to "pixel" value
			for (int i = 0; i < m_backgroundList[j].Count; i++) 
			{
				// Tiles spawned above are moved in the same call, so a new tile placed exactly at
				// the edge moves inside before the out-of-range check.
				if (m_backgroundList [j] [i].activeSelf) 
				{
					if (m_backgrounds [j].movingDirection == EBackgroundMovementType.Up2Down || m_backgrounds[j].movingDirection == EBackgroundMovementType.Down2Up ) 
					{
						if (m_backgrounds [j].movingDirection == EBackgroundMovementType.Up2Down) 
						{
							m_backgroundList [j] [i].transform.localPosition += new Vector3 (0f, 
							                                                                 -pixel, 
							                                                                 0f);
						} 
						else 
						{
							m_backgroundList [j] [i].transform.localPosition += new Vector3 (0f, 
							                                                                 pixel, 
							                                                                 0f);
						}

						// Hiding the tile returns it to the pool. The limit equals the spawn
						// distance, so tiles live between the two edges.
						if (Mathf.Abs (m_backgroundList [j] [i].transform.localPosition.y) >= ((ScreenPixelHeight / 2f) 
						                                                                     + m_backgrounds [j].backgroundDroppingFrequency)) {
							m_backgroundList [j] [i].SetActive (false);
						}
					}
					else
					{
						if (m_backgrounds[j].movingDirection == EBackgroundMovementType.Right2Left) 
						{
							m_backgroundList [j] [i].transform.localPosition += new Vector3 (-pixel, 
							                                                                 0f, 
							                                                                 0f);
						} 
						else 
						{
							m_backgroundList [j] [i].transform.localPosition += new Vector3 (pixel, 
							                                                                 0f, 
							                                                                 0f);
						}

						if (Mathf.Abs (m_backgroundList [j] [i].transform.localPosition.x) >= ((ScreenPixelHeight / 2f) 
						                                                           + m_backgrounds [j].backgroundDroppingFrequency)) {
							m_backgroundList [j] [i].SetActive (false);
						}
					}
				}
			}
		}
	}

	public void Reset()
	{
		float maxFrequency = 0;

		for (int j = 0; j < m_backgrounds.Length; j++) 
		{
			for (int i = 0; i < m_backgroundList[j].Count; i++) 
			{
				m_backgroundList [j] [i].SetActive (false);
			}

			m_backgrounds[j].m_backgroundMovedPixel = 0;
			m_backgrounds[j].m_backgroundLastPixel = 0;
			m_backgrounds[j].m_backgroundLastSpawnIndex = -1;
			if (m_backgrounds[j].backgroundMoveRange == 0) 
			{
				m_backgrounds[j].m_backgroundDirection = 0;
			}
			else
			{
				// Random.Range with ints excludes the upper bound, so the starting direction is
				// -1, 0 or +1. A zero range pins it to 0 so the offset never moves.
				m_backgrounds[j].m_backgroundDirection = UnityEngine.Random.Range (-1, 2);
			}
			maxFrequency = Mathf.Max(maxFrequency, m_backgrounds[j].backgroundDroppingFrequency);
		}

		// Pre-scrolls one input pixel per call until a full screen height plus the largest spacing
		// has passed; e.g. a largest spacing of 10 gives 74 calls.
		for (int i = 0; i < ScreenPixelHeight + maxFrequency; i++) 
		{
			UpdateBackground(1);
		}
	}
}
