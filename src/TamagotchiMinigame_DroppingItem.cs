/*
 * Reports trigger contacts to a minigame manager, with itemType choosing what a contact means:
 * enemies react to bullets and the player, pickup kinds react only to the player, and Environment
 * triggers nothing.
 */
using UnityEngine;

public class TamagotchiMinigame_DroppingItem : MonoBehaviour 
{
    #region Types
    public enum ItemType
    {
        Enemy,
        ToBeCollected,
        Environment,
        Food,
        Drink,
        Entertainment,
        RandomSupplys
    }
    #endregion

    #region Declarations
    #region SerializeFields

    [SerializeField]
    TamagotchiMinigameBase m_minigameManager;

    [SerializeField]
    public ItemType itemType;
    [SerializeField]
    public float Score = 10;

    #endregion
    #endregion

    #region Callbacks
    void Awake()
    {
        // A Rigidbody, if present, is made kinematic, so forces and gravity no longer move it
        // while trigger callbacks still fire.
        var rigidbody = GetComponent<Rigidbody>();
        if (rigidbody != null)
        {
            rigidbody.isKinematic = true;
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (itemType == ItemType.Enemy)
        {
            if (col.CompareTag("Bullet"))
            {
                // The item's Score goes to the manager, whose base EnemyHitByBullet adds it to the
                // game score.
                m_minigameManager.EnemyHitByBullet(col.gameObject, gameObject, Score);
            }
            else if (col.CompareTag("Player"))
            {
                // The base EnemyHitPlayer ends the game by setting State to GameOver.
                m_minigameManager.EnemyHitPlayer(gameObject);
            }
        }
        // This chain starts with a plain if, so an Enemy also reaches it but matches none of its
        // branches.
        if (itemType == ItemType.ToBeCollected)
        {
            if (col.CompareTag("Player"))
            {
                m_minigameManager.ItemCollected(gameObject, Score);
            }
        }
        else if (itemType == ItemType.Food)
        {
            if (col.CompareTag("Player"))
            {
                // Each supply kind first adds its Score like a plain pickup, then bumps its own
                // counter, label and the shared item quantity.
                m_minigameManager.ItemCollected(gameObject, Score);
                m_minigameManager.FoodCollected();
            }
        }
        else if (itemType == ItemType.Drink)
        {
            if (col.CompareTag("Player"))
            {
                m_minigameManager.ItemCollected(gameObject, Score);
                m_minigameManager.DrinkCollected();
            }
        }
        else if (itemType == ItemType.Entertainment)
        {
            if (col.CompareTag("Player"))
            {
                m_minigameManager.ItemCollected(gameObject, Score);
                m_minigameManager.EntertainmentCollected();
            }
        }
        else if (itemType == ItemType.RandomSupplys)
        {
            if (col.CompareTag("Player"))
            {
                m_minigameManager.ItemCollected(gameObject, Score);
                // Food, drink or entertainment is picked with equal chance, as the int maximum 3
                // is excluded.
                int supplyType = Random.Range(0, 3);
                switch (supplyType)
                {
                    case 0:
                        {
                            m_minigameManager.FoodCollected();
                            break;
                        }
                    case 1:
                        {
                            m_minigameManager.DrinkCollected();
                            break;
                        }
                    case 2:
                        {
                            m_minigameManager.EntertainmentCollected();
                            break;
                        }
                }
            }
        }
    }
    #endregion
}
