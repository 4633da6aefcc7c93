/*
 * Runs a higher-or-lower card game against a visible card and a hidden next card, both drawn at
 * random. During play the base Update calls GamePlayUpdate, which polls input; a correct guess
 * scores one and promotes the hidden card, while a wrong one reveals it and ends the game. Every
 * dealt card goes through UpdateCard, which also counts rounds toward a bonus supply item. Reset
 * deals a fresh pair and restarts that count.
 */
using UnityEngine;

public class TamagotchiHigherLowerManager : TamagotchiMinigameBase
{
    #region Declarations
    #region SerializeFileds
    /// <summary>
    /// Every label gets the same text, so all views of the card stay in step.
    /// </summary>
    [SerializeField]
    UILabel[] m_cardLabel;

    [Header("Bonus")]
    [SerializeField]
    TamagotchiMinigame_DroppingItem m_bonusPrefab;
    /// <summary>
    /// Both bounds are inclusive thanks to the +1 on Random.Range's exclusive int maximum, so min 3
    /// and max 5 give targets of 3, 4 or 5.
    /// </summary>
    [SerializeField]
    int m_minRewardRound;
    [SerializeField]
    int m_maxRewardRound;
    #endregion
    
    #region Members
    /// <summary>
    /// The hidden card each guess is judged against; m_showedValue is the visible one. Values run 1
    /// to 13, with 1 shown as A.
    /// </summary>
    int m_currentValue;
    int m_showedValue;
    int m_currentSuit;
    int m_showedSuit;
    int m_rewardRoundCount;
    int m_targetRewardRound;
    #endregion
    #endregion

    #region Callbacks
    protected override void Awake()
    {
        // The plays start full, as the tree chopper fills its unset count at its start.
        m_NumPlays = m_StartPlaysNum;
        // base.Awake passes m_NumPlays through AddPlays(0), which clamps it to the start count and
        // writes the plays label, so it must be set first.
        base.Awake();
        Reset();
    }

    protected override void GamePlayUpdate()
    {
        base.GamePlayUpdate();

        UpdateInput();
    }
    #endregion

    #region Member Functions
    protected override void Reset()
    {
        m_currentSuit = Random.Range(0, 4);
        m_showedSuit = Random.Range(0, 4);

        m_currentValue = Random.Range(1, 14);
        m_showedValue = Random.Range(1, 14);

        // A bonus still showing from the losing reveal is not earned, so it goes before UpdateCard
        // could award it. UpdateCard also advances the bonus round counter, so it must run before
        // the counter is zeroed below. Otherwise the first card would count toward the next bonus.
        m_bonusPrefab.gameObject.SetActive(false);
        UpdateCard(m_showedSuit, m_showedValue);

        // The first card can itself trigger the bonus, as on the first Awake when the target is
        // still 0 and the count reaches 1, so it is hidden again.
        m_bonusPrefab.gameObject.SetActive(false);

        m_rewardRoundCount = 0;
        m_targetRewardRound = Random.Range(m_minRewardRound, m_maxRewardRound + 1);

        base.Reset();
    }

    /// <summary>
    /// Writes the suit symbol, then a newline and the rank, to every card label. It also settles
    /// the bonus: a bonus that is already showing is awarded and hidden, otherwise one more round
    /// is counted. A bonus therefore stays up for exactly one card and is paid on the next call,
    /// including the reveal when a guess loses, but not on the new game's first card.
    /// </summary>
    void UpdateCard(int suits, int Value)
    {
        // The suit overwrites the label and the rank is appended, so nothing from the previous
        // card survives.
        for (int i = 0; i < m_cardLabel.Length; i++)
        {
            switch (suits)
            {
                case 0:
                    {
                        m_cardLabel[i].text = "♥";
                        break;
                    }
                case 1:
                    {
                        m_cardLabel[i].text = "♦";
                        break;
                    }
                case 2:
                    {
                        m_cardLabel[i].text = "♣";
                        break;
                    }
                case 3:
                    {
                        m_cardLabel[i].text = "♠";
                        break;
                    }
            }

            // A value outside 1 to 13 leaves only the suit on the label.
            switch (Value)
            {
                case 1:
                    {
                        m_cardLabel[i].text += "\nA";
                        break;
                    }
                case 2:
                    {
                        m_cardLabel[i].text += "\n2";
                        break;
                    }
                case 3:
                    {
                        m_cardLabel[i].text += "\n3";
                        break;
                    }
                case 4:
                    {
                        m_cardLabel[i].text += "\n4";
                        break;
                    }
                case 5:
                    {
                        m_cardLabel[i].text += "\n5";
                        break;
                    }
                case 6:
                    {
                        m_cardLabel[i].text += "\n6";
                        break;
                    }
                case 7:
                    {
                        m_cardLabel[i].text += "\n7";
                        break;
                    }
                case 8:
                    {
                        m_cardLabel[i].text += "\n8";
                        break;
                    }
                case 9:
                    {
                        m_cardLabel[i].text += "\n9";
                        break;
                    }
                case 10:
                    {
                        m_cardLabel[i].text += "\n10";
                        break;
                    }
                case 11:
                    {
                        m_cardLabel[i].text += "\nJ";
                        break;
                    }
                case 12:
                    {
                        m_cardLabel[i].text += "\nQ";
                        break;
                    }
                case 13:
                    {
                        m_cardLabel[i].text += "\nK";
                        break;
                    }
            }
        }

        if (m_bonusPrefab.gameObject.activeSelf) 
        {
            // Grants the supply through the base collection methods directly, so the item's own
            // Score is not added as a trigger pickup would add it.
            switch (m_bonusPrefab.itemType)
            {
                case TamagotchiMinigame_DroppingItem.ItemType.Food:
                    {
                        FoodCollected();
                        break;
                    }
                case TamagotchiMinigame_DroppingItem.ItemType.Drink:
                    {
                        DrinkCollected();
                        break;
                    }
                case TamagotchiMinigame_DroppingItem.ItemType.Entertainment:
                    {
                        EntertainmentCollected();
                        break;
                    }
                case TamagotchiMinigame_DroppingItem.ItemType.RandomSupplys:
                    {
                        int supplyType = Random.Range(0, 3);
                        switch (supplyType)
                        {
                            case 0:
                                {
                                    FoodCollected();
                                    break;
                                }
                            case 1:
                                {
                                    DrinkCollected();
                                    break;
                                }
                            case 2:
                                {
                                    EntertainmentCollected();
                                    break;
                                }
                        }
                        break;
                    }

            }
            m_bonusPrefab.gameObject.SetActive(false);
        }
        else
        {
            m_rewardRoundCount++;
            // With a target of 3: Reset's own card is counted then wiped, guesses one and two
            // bring the count to 2, the third brings it to 3 and shows the bonus, and the fourth
            // card or the losing reveal pays it.
            if (m_rewardRoundCount >= m_targetRewardRound)
            {
                m_bonusPrefab.gameObject.SetActive(true);
                m_rewardRoundCount = 0;
                m_targetRewardRound = Random.Range(m_minRewardRound, m_maxRewardRound + 1);
            }
        }
    }

    void GuessLower()
    {
        // A tie wins: with 7 showing and 7 hidden, lower and higher both score.
        if (m_currentValue <= m_showedValue)
        {
            ++Score;

            // The hidden card becomes the visible one before a new hidden card is drawn; draws are
            // independent, so a card can repeat.
            m_showedSuit = m_currentSuit;
            m_showedValue = m_currentValue;

            m_currentSuit = Random.Range(0, 4);
            m_currentValue = Random.Range(1, 14);

            UpdateCard(m_showedSuit, m_showedValue);
        }
        else
        {
            // The hidden card is revealed before GameOver so the player sees what beat the guess.
            UpdateCard(m_currentSuit, m_currentValue);
            State = EState.GameOver;
            return;
        }
    }

    void GuessHigher()
    {
        if (m_currentValue >= m_showedValue)
        {
            ++Score;

            m_showedSuit = m_currentSuit;
            m_showedValue = m_currentValue;

            m_currentSuit = Random.Range(0, 4);
            m_currentValue = Random.Range(1, 14);

            UpdateCard(m_showedSuit, m_showedValue);
        }
        else
        {
            UpdateCard(m_currentSuit, m_currentValue);
            State = EState.GameOver;
        }
    }

    void UpdateInput()
    {
        if (IsPressAvailable)
        {
            if (m_input.GetAxis(NBInputManager.EAxis.dPadVertical) > 0 ||
                m_input.GetAxis(NBInputManager.EAxis.leftStickVertical) > 0)
            {
                GuessHigher();
                // Clearing the flag locks input until the neutral check below re-arms it, so a
                // held direction makes one guess, not one per frame.
                IsPressAvailable = false;
                PlayBeep(TamagotchiBeepType.UpDown);
            }
        }

        // Checked again because the up branch may have just cleared it, so a frame reading up on
        // one control and down on the other guesses once.
        if (IsPressAvailable)
        {
            if (m_input.GetAxis(NBInputManager.EAxis.dPadVertical) < 0 ||
                m_input.GetAxis(NBInputManager.EAxis.leftStickVertical) < 0)
            {
                // On an Ace, the lowest value, a down press is taken as a higher guess, which wins
                // for every hidden value since all are at least 1.
                if (m_showedValue == 1)
                {
                    GuessHigher();
                    IsPressAvailable = false;
                    PlayBeep(TamagotchiBeepType.UpDown);
                }
                else
                {
                    GuessLower();
                    IsPressAvailable = false;
                    PlayBeep(TamagotchiBeepType.UpDown);
                }
            }
        }

        // Re-arms only when both axes read exactly 0 and neither face button is held, so input
        // must come back to rest before the next guess or the base class's button handling can
        // act.
        if (m_input.GetAxis(NBInputManager.EAxis.dPadVertical) == 0 &&
            m_input.GetAxis(NBInputManager.EAxis.leftStickVertical) == 0 &&
            !m_input.GetButton(NBInputManager.EButton.FaceButtonDown) &&
            !m_input.GetButton(NBInputManager.EButton.FaceButtonRight))
        {
            IsPressAvailable = true;
        }
    }

    #endregion
}
