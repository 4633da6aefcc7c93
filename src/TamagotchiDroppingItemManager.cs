/*
 * Spawns items in lanes and moves them across the play area as the game advances, keeping one pool
 * of reusable items per configured type. Each UpdateDroppingItem call clears the lane marks and
 * adds the distance to each type's counter. It spawns at most one wave per type when the counter
 * reaches its spacing, then moves each working item forward and sideways toward the player and
 * retires those past the edge. Retired items are parked far away with their collider off rather
 * than deactivated, and DestroyItem and Reset retire items the same way.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TamagotchiDroppingItemManager : MonoBehaviour {
	
	/// <summary>
	/// Half of it, 32, is the edge distance used on both axes.
	/// </summary>
	private const int ScreenPixelHeight = 64;
	
	[SerializeField]
	private DroppingItem[] m_droppingItems;

	[SerializeField]
	private int m_numOfLanes;
	[SerializeField]
	private int m_screenWidthPixel;

	[SerializeField]
	private GameObject m_player;

	[SerializeField]
	private GameObject m_gamePlayRoot;

	#region _______ Enums ______________________________
	
	public enum EItemMovementType
	{
		Up2Down,
		Down2Up,
		Right2Left,
		Left2Right,
		RandomDirection,
	}
	
	public enum ESpawnType
	{
		RandomlyEveryWave,
		OneEveryWave,
	}
	#endregion

	#region _______ Serializable public fields _________
	[Serializable]
	public struct DroppingItem
	{
		public GameObject droppingPrefab;
		public float droppingPossibility;
		public float m_droppingForwardSpeedMultiplier;
		public float m_droppingSideSpeedMultiplier;
		public int m_droppingFrequency;
		public EItemMovementType m_movingDirection;
		public ESpawnType m_spawnType;
		
		[NonSerialized]
		public int pixelMoved;
	}
	#endregion
	
	#region _______ Run-time private fields ______________________________
	
	/// <summary>
	/// Lanes taken during the current UpdateDroppingItem call. The marks are shared across item
	/// types, so a later type's random wave stops at a lane an earlier type filled.
	/// </summary>
	private bool[] laneSpawnMark;

	/// <summary>
	/// Far-off world position where retired items are parked, since retiring does not deactivate
	/// them.
	/// </summary>
	private Vector3 spareItemStorePosition = new Vector3(-100000f, -100000f, -100000f);

	private float m_laneWidth;
	
	/// <summary>
	/// Held by value in lists, so the code reads an entry, changes the copy and writes it back;
	/// assigning a field on list[i] directly would not compile.
	/// </summary>
	public struct ItemInfo
	{
		public bool IsWorking;
		public GameObject item;
		public Collider collider;
		public EItemMovementType movingDirection;
	}
	
	private List<List<ItemInfo>> m_droppingItemList = new List<List<ItemInfo>>();
	#endregion
	
	void Awake()
	{
		// Lane width in pixels; e.g. 48 pixels over 3 lanes gives 16.
		this.m_laneWidth = this.m_screenWidthPixel / (float)this.m_numOfLanes;
		this.laneSpawnMark = new bool[this.m_numOfLanes];
		
		
		for (int i = 0; i < this.m_droppingItems.Length; i++)
		{
			this.m_droppingItemList.Add(new List<ItemInfo>());
		}
		
		// Templates are hidden; each new clone is activated when created and stays active for its
		// whole life.
		for (int i = 0; i < this.m_droppingItems.Length; i++) 
		{
			this.m_droppingItems[i].droppingPrefab.SetActive(false);
		}
	}
	/// <summary>
	/// Updates the dropping item.
	/// </summary>
	/// <param name="pixel">Pixel.</param>
	public void UpdateDroppingItem(int pixel)
	{
		pixel = Mathf.Abs(pixel);
		
		for (int i = 0; i < this.laneSpawnMark.Length; i++) 
		{
			this.laneSpawnMark[i] = false;
		}
		
		for (int j = 0; j < this.m_droppingItems.Length; j++) 
		{
			this.m_droppingItems[j].pixelMoved += pixel;
			
			// An if rather than a loop, so each type gets at most one wave per call and any excess
			// carries over in pixelMoved.
			if (this.m_droppingItems[j].pixelMoved >= this.m_droppingItems[j].m_droppingFrequency) 
			{
				this.m_droppingItems[j].pixelMoved -= this.m_droppingItems[j].m_droppingFrequency;
				
				this.SpawnDroppingItem(j);
			}
			
			for (int i = 0; i < this.m_droppingItemList[j].Count; i++) 
			{
				if (this.m_droppingItemList[j][i].IsWorking)
				{
					if (this.m_droppingItemList[j][i].movingDirection == EItemMovementType.Up2Down 
					    || this.m_droppingItemList[j][i].movingDirection == EItemMovementType.Down2Up) 
					{
						// Sideways drift is a fixed step toward the player's x (y for horizontal
						// movers): the step times the side multiplier. Mathf.Sign gives 1 for
						// zero, so an item level with the player still drifts toward +x.
						float deltaPixel = Mathf.Sign(this.m_player.transform.localPosition.x - this.m_droppingItemList[j][i].item.transform.localPosition.x);
						if (this.m_droppingItemList[j][i].movingDirection == EItemMovementType.Up2Down) 
						{
							this.m_droppingItemList[j][i].item.transform.localPosition += new Vector3(deltaPixel * pixel * this.m_droppingItems[j].m_droppingSideSpeedMultiplier, 
							                                                                          -pixel * this.m_droppingItems[j].m_droppingForwardSpeedMultiplier, 
							                                                                          0f);
						} 
						else 
						{
							this.m_droppingItemList[j][i].item.transform.localPosition += new Vector3(deltaPixel * pixel * this.m_droppingItems[j].m_droppingSideSpeedMultiplier, 
																									  pixel * this.m_droppingItems[j].m_droppingForwardSpeedMultiplier, 
							                                                                          0f);
						}

						// if the item moved out of the camera's view, disable it
						if (Mathf.Abs (this.m_droppingItemList [j] [i].item.transform.localPosition.y) >= ((ScreenPixelHeight / 2f) 
																										   + this.m_droppingItems [j].m_droppingFrequency)) 
						{
							// Writes back the retired copy; the list holds values, so this
							// assignment is what marks the slot free.
							this.m_droppingItemList[j][i] = this.DisableItem(this.m_droppingItemList[j][i]);
						} 
					} 
					else
					{
						float deltaPixel = Mathf.Sign(this.m_player.transform.localPosition.y - this.m_droppingItemList[j][i].item.transform.localPosition.y);
						
						if (this.m_droppingItemList[j][i].movingDirection == EItemMovementType.Right2Left) 
						{
							this.m_droppingItemList[j][i].item.transform.localPosition += new Vector3(-pixel * this.m_droppingItems[j].m_droppingForwardSpeedMultiplier, 
							                                                                          deltaPixel * pixel * this.m_droppingItems[j].m_droppingSideSpeedMultiplier, 
							                                                                          0f);
						} 
						else 
						{
							this.m_droppingItemList[j][i].item.transform.localPosition += new Vector3(pixel * this.m_droppingItems[j].m_droppingForwardSpeedMultiplier, 
							                                                                          deltaPixel * pixel * this.m_droppingItems[j].m_droppingSideSpeedMultiplier, 
							                                                                          0f);
						}
						
						// if the item moved out of the camera's view, disable it
						if (Mathf.Abs (this.m_droppingItemList [j] [i].item.transform.localPosition.x) >= ((ScreenPixelHeight / 2f) 
					                                                                                       + this.m_droppingItems [j].m_droppingFrequency)) {
							this.m_droppingItemList[j][i] = this.DisableItem(this.m_droppingItemList[j][i]);
						} 
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Retires every pooled item; the pixelMoved counters and lane marks are left as they are.
	/// </summary>
	public void Reset()
	{
		for (int j = 0; j < this.m_droppingItems.Length; j++) 
		{
			for (int i = 0; i < this.m_droppingItemList[j].Count; i++) 
			{
				this.m_droppingItemList[j][i] = this.DisableItem(this.m_droppingItemList[j][i]);
			}
		}
	}
	
	/// <summary>
	/// Spawns the dropping item.
	/// </summary>
	private void SpawnDroppingItem(int index)
	{
		// Random waves try lanes from 0 upward. They stop at the first lane an earlier type marked
		// this call, or once all but one lane hold this type's items, so one wave never fills
		// every lane; e.g. with 3 lanes, spawns in lanes 0 and 1 end the wave before lane 2.
		if (this.m_droppingItems[index].m_spawnType == ESpawnType.RandomlyEveryWave) 
		{
			int laneOccupied = 0;
			// in each lane, try spawning
			for (int i = 0; i < this.m_numOfLanes; i++) 
			{
				if (laneOccupied >= this.m_numOfLanes - 1 || this.laneSpawnMark[i]) 
				{
					break;
				}
				if (this.SpawnItemInLane(index, i)) 
				{
					laneOccupied++;
					this.laneSpawnMark[i] = true;
				}
			}
		} 
		else if (this.m_droppingItems[index].m_spawnType == ESpawnType.OneEveryWave)
		{
			// Picks a single random lane from 0 to m_numOfLanes - 1; this path neither checks nor
			// sets the lane marks, and the chance roll still applies.
			this.SpawnItemInLane(index, UnityEngine.Random.Range(0, this.m_numOfLanes));
		}
	}
	
	/// <summary>
	/// Spawns the item in lane.
	/// </summary>
	/// <returns><c>true</c>, if item in lane was spawned, <c>false</c> otherwise.</returns>
	/// <param name="laneIndex">Lane index.</param>
	private bool SpawnItemInLane(int index, int laneIndex)
	{
		// The spawn roll for each lane; a droppingPossibility of 1 or more always passes.
		if (UnityEngine.Random.value <= this.m_droppingItems[index].droppingPossibility) {
			int spawnedIndex = -1;
			// search existing item
			for (int i = 0; i < this.m_droppingItemList[index].Count; i++) 
			{
				if (!this.m_droppingItemList[index][i].IsWorking) 
				{
					spawnedIndex = i;
					break;
				}
			}
			
			// if no existing items, create one
			if (spawnedIndex == -1) 
			{
				// The pool grows by one clone, stored with its collider, which may be null, and
				// the configured direction.
				GameObject item = GameObject.Instantiate(this.m_droppingItems[index].droppingPrefab);
				item.transform.parent = this.m_gamePlayRoot.transform;
				item.transform.localScale = new Vector3(1, 1, 1);
				item.SetActive(true);

				ItemInfo newItem = new ItemInfo();

				newItem.item = item;
				newItem.collider = item.GetComponent<Collider>();
				newItem.movingDirection = this.m_droppingItems[index].m_movingDirection;

				this.m_droppingItemList[index].Add(newItem);
				
				spawnedIndex = this.m_droppingItemList[index].Count - 1;
			}
			
			ItemInfo info = this.m_droppingItemList[index][spawnedIndex];
			// Reused items are not re-activated; marking them working and re-enabling the collider
			// is what brings them back.
			info.IsWorking = true;

			if (info.collider != null) {
				
				info.collider.enabled = true;
			}

			// check and assign moving direction
			if (this.m_droppingItems[index].m_movingDirection == EItemMovementType.RandomDirection) 
			{
				// Range's int upper bound is excluded, so it picks only the four fixed directions, never
				// RandomDirection.
				info.movingDirection = (EItemMovementType)UnityEngine.Random.Range(0, (int)EItemMovementType.RandomDirection);
			}

			// move the item to suitable position, according to "laneIndex" and "movingDirection"
			switch (info.movingDirection) 
			{
			case EItemMovementType.Up2Down:
				
				// Uses the lane centre across the screen width; e.g. lanes 16 wide on a 48-pixel
				// screen put lane 0 at -16, lane 1 at 0 and lane 2 at 16. The item starts 32 plus
				// the spacing beyond the edge.
				info.item.transform.localPosition = new Vector3(laneIndex * this.m_laneWidth + this.m_laneWidth / 2f - this.m_screenWidthPixel / 2f,
				                                                (ScreenPixelHeight / 2f) + this.m_droppingItems [index].m_droppingFrequency, 
				                                                0);
				break;
				
			case EItemMovementType.Down2Up:
				
				info.item.transform.localPosition = new Vector3(laneIndex * this.m_laneWidth + this.m_laneWidth / 2f - this.m_screenWidthPixel / 2f, 
				                                                -((ScreenPixelHeight / 2f) + this.m_droppingItems [index].m_droppingFrequency), 
				                                                0);
				break;
				
			case EItemMovementType.Left2Right:
				
				// Horizontal movers use the lane centre on y and the same edge distance on x.
				info.item.transform.localPosition = new Vector3(-((ScreenPixelHeight / 2f) + this.m_droppingItems [index].m_droppingFrequency), 
				                                                laneIndex * this.m_laneWidth + this.m_laneWidth / 2f - this.m_screenWidthPixel / 2f, 
				                                                0);
				break;
				
			case EItemMovementType.Right2Left:
				
				info.item.transform.localPosition = new Vector3((ScreenPixelHeight / 2f) + this.m_droppingItems [index].m_droppingFrequency, 
				                                                laneIndex * this.m_laneWidth + this.m_laneWidth / 2f - this.m_screenWidthPixel / 2f, 
				                                                0);
				break;
			}

			// Writes the edited copy back into the pool so the working flag, direction and
			// collider state persist.
			this.m_droppingItemList[index][spawnedIndex] = info;
			return true;
		}

		// if is not spawned
		return false;
	}

	/// <summary>
	/// Disables the item and moves it to the spare position.
	/// </summary>
	/// <param name="info">Item info.</param>
	private ItemInfo DisableItem(ItemInfo info)
	{
		// Takes and returns a copy; callers must store the result in the list for the slot to
		// become free.
		info.IsWorking = false;
		if (info.collider != null) 
		{
			info.collider.enabled = false;
		}
		// Sets the world position, not the local one, so parking does not depend on the gameplay
		// root's transform.
		info.item.transform.position = this.spareItemStorePosition;
		
		return info;
	}

	/// <summary>
	/// Searches every pool in turn for the given object and retires only the first match; an
	/// unknown object leaves everything unchanged.
	/// </summary>
	public void DestroyItem(GameObject item)
	{
		bool found = false;
		for (int j = 0; j < this.m_droppingItems.Length; j++) 
		{
			for (int i = 0; i < this.m_droppingItemList[j].Count; i++) 
			{
				if (this.m_droppingItemList[j][i].item == item) 
				{
					this.m_droppingItemList[j][i] = this.DisableItem(this.m_droppingItemList[j][i]);
					found = true;
					break;
				}
			}
			if (found) 
			{
				break;
			}
		}
	}
}
