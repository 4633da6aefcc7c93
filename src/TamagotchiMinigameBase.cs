using UnityEngine;
using System;

using UnityEngine.Advertisements;

public class TamagotchiMinigameBase : MonoBehaviour 
{
    #region Types
    public enum EState
    {
        FrontEnd = 0,
        GamePlay,
        GameOver,
        Attract,
    }

    public enum MinigameType
    {
        HigherLower,
        FlyGuy,
        WellFall,
        CaveChopper,
        VostokMicro,
        KartRace,
        TapeWorm,
        BalloonShot,
        NightDrive,
        AquaticAttack,
        ZombieAttack,
        Jetset,
        WoodGuy,
        SpaceLaser,
    }

    public enum TamagotchiBeepType
    {
        UpDown,
        LeftRight,
        Other,
    }
    #endregion

    #region Declarations
    
    #region SerializeFields
    [SerializeField]
    MinigameType m_minigameType;

    [Header("Start GameOver Score")]
    [SerializeField]
    protected GameObject m_startRoot;
    [SerializeField]
    protected GameObject m_gamePlayRoot;
    [SerializeField]
    protected GameObject m_gameOverRoot;
    [SerializeField]
    protected UILabel[] m_scoreLabel;
    [SerializeField]
    protected GameObject m_highScoreRoot;
    [SerializeField]
    protected UILabel[] m_highScoreLabels;
    [SerializeField]
    protected UILabel[] m_highScoreLabelVals;

    [SerializeField]
    protected UILabel m_foodLabel;
    [SerializeField]
    protected UILabel m_drinkLabel;
    [SerializeField]
    protected UILabel m_entertainmentLabel;
    #endregion
    
    #region Members
    protected EState m_State;
    protected NBInput m_input;

    protected int m_foodCount;
    protected int m_drinkCount;
    protected int m_entertainmentCount;

    float inputBlockTime;

    //for beep sounds
    AudioData m_upDownBeepAudio;
    AudioData m_leftRightBeepAudio;
    AudioData m_confirmBeepAudio;

    #endregion

    #region Public Members
    [System.NonSerialized]
    public bool IsPressAvailable;

    //unpaid version stuff
    public int currentPlayMaxNum; // this is the starting amount of given plays

    public float m_HighScore;

    private float m_Score = -1.0f;
    public float Score
    {
        get
        {
            return m_Score;
        }
        set
        {
            if (m_Score != value)
            {
                m_Score = value;
                for (int i = 0; i < m_scoreLabel.Length; i++)
                {
                    m_scoreLabel[i].text = value.ToString();
                }
            }
        }
    }

    public bool UnpaidVersion
    {
        get
        {
            return m_UnpaidVersion;
        }
        set
        {
            m_UnpaidVersion = value;
            m_RightWidget.gameObject.SetActive(m_UnpaidVersion);
        }
    }

    public EState State
    {
        get
        {
            return m_State;
        }
        set
        {
            m_State = value;
            switch (m_State)
            {
                case EState.FrontEnd:
                    {
                        m_startRoot.SetActive(true);
                        m_gamePlayRoot.SetActive(false);
                        m_gameOverRoot.SetActive(false);
                        m_highScoreRoot.SetActive(false);
                        break;
                    }
                case EState.GamePlay:
                    {
                        m_startRoot.SetActive(false);
                        m_gamePlayRoot.SetActive(true);
                        m_gameOverRoot.SetActive(false);
                        m_highScoreRoot.SetActive(false);
                        break;
                    }
                case EState.GameOver:
                    {
                        WoodGuyJrMainController.saveDataManager.ExecuteAndroidSave();
                        WoodGuyJrMainController.leaderboard.PostToLeaderboard(Score);

                        m_highScoreRoot.SetActive(true);
                        if (Score > m_HighScore)
                        {
                            m_HighScore = Score;
                            for (int i = 0; i < m_highScoreLabelVals.Length; i++)
                            {
                                m_highScoreLabelVals[i].text = m_HighScore.ToString();
                            }
                        }

                        m_startRoot.SetActive(false);
                        m_gamePlayRoot.SetActive(false);
                        m_gameOverRoot.SetActive(true);
                        break;
                    }
            }
        }
    }

    [SerializeField]
    public UILabel m_PlaysFieldBase;
    [SerializeField]
    public UIPlayTween m_PlaysFieldTweener;

    [Header("Options Buttons")]
    [SerializeField]
    public UIPlayTween m_RightWidget;

    [SerializeField]
    public UILabel m_FPScounter;
    int m_fpsCount = 0;
    float m_fpsTimer = 0;
    #endregion

    #region Misc Members

    [Header("Misc")]
    [SerializeField]
    MultipleAdvertisingManager m_AdManager;

    bool m_UnpaidVersion = true;
    public bool m_PauseState = false;

    //so we know when to refresh the # of plays when we're in the shop
    public DateTime m_LastUpdateDate;

    [Header("Game Settings")]
    [SerializeField]
    protected int m_StartPlaysNum = 10;   // starting amount of free plays

    [SerializeField]
    public int m_PlaysPerAd = 20;               // how many plays per ad watched

    [System.NonSerialized]
    public int m_NumPlays = -1; // how many plays have we got left


    #endregion

    #endregion

    #region Callbacks
    protected virtual void Awake()
    {
        m_input = GetComponent<NBInput>();
        State = EState.FrontEnd;

        m_LastUpdateDate = System.DateTime.Now;

        currentPlayMaxNum = m_StartPlaysNum;

        AddPlays( 0 );        
    }

    protected virtual void OnEnable()
    {
        Score = 0;
        m_foodCount = 0;
        m_drinkCount = 0;
        m_entertainmentCount = 0;

        if (State != EState.FrontEnd)
        {
            Reset();
            State = EState.FrontEnd;
        }

        inputBlockTime = 0;
    }

    void Update()
    {
        if( m_PauseState == true )
            return;

        inputBlockTime += Time.deltaTime;

        if (inputBlockTime < 0.1f)
            return;

        if( Time.time > m_fpsTimer )
        {
            m_FPScounter.text = m_fpsCount.ToString() + " FPS";
            m_fpsCount = 0;
            m_fpsTimer = Time.time + 1;
        }
        m_fpsCount++;

        // if system date time is greater than the settings current date, reset the settings date to the current time.. and set the plays back to max again
        if (System.DateTime.Now > m_LastUpdateDate.AddDays( 1 ) && m_UnpaidVersion == true )              // we want to reset our plays widget no matter what
        {
            AddPlays( currentPlayMaxNum );
            m_LastUpdateDate = System.DateTime.Now;
            m_LastUpdateDate = new System.DateTime( m_LastUpdateDate.Year, m_LastUpdateDate.Month, m_LastUpdateDate.Day, 0, 0, 0 );
        }
          

        switch (State)
        {
            case EState.FrontEnd:
                {
                    if (IsPressAvailable)
                    {
                        if (m_input.GetButtonDown(NBInputManager.EButton.FaceButtonDown) )
                        {
                            IsPressAvailable = false;
                            State = EState.GamePlay;
                            PlayBeep(TamagotchiBeepType.Other);
                        }
                    }

                    break;
                }
            case EState.GamePlay:
                {
                    GamePlayUpdate();

                    if (IsPressAvailable)
                    {
                        if (m_input.GetButtonDown(NBInputManager.EButton.FaceButtonRight))
                        {
                            IsPressAvailable = false;
                            State = EState.GameOver;
                            PlayBeep(TamagotchiBeepType.Other);
                        }
                    }
                    break;
                }
            case EState.GameOver:
                {
                    if (IsPressAvailable)
                    {
                        if (m_input.GetButtonDown(NBInputManager.EButton.FaceButtonDown) ||
                            m_input.GetButtonDown(NBInputManager.EButton.FaceButtonRight) )
                        {
                            m_NumPlays--;
#if !UNITY_IOS
                            m_PlaysFieldBase.text = m_NumPlays.ToString() + " Plays";
#endif
                            IsPressAvailable = false;
                            Reset();
                            State = EState.FrontEnd;
                            PlayBeep(TamagotchiBeepType.Other);
                        }
                    }
                    break;
                }
        }

        if ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) ||
            Input.GetMouseButtonDown(0))
        {
            if( m_PauseState == false )
            {
                Vector2 touchPosition = Input.mousePosition;
                if (IsPressAvailable == false)
                {
                    if (State == EState.FrontEnd)
                    {
                        if( m_NumPlays > 0 ||
                            m_UnpaidVersion == false )
                        {
                            if (touchPosition.y < Screen.height * 0.8f)
                            {
                                IsPressAvailable = false;
                                State = EState.GamePlay;
                                PlayBeep(TamagotchiBeepType.Other);
                                m_NumPlays--;
                                if (m_NumPlays == 1)
                                {
                                    m_PlaysFieldBase.text = "1 Play";
                                }
                                else
                                {
                                    m_PlaysFieldBase.text = m_NumPlays.ToString() + " Plays";
                                }
                            }
                        }
                        else
                        {
                            if (touchPosition.x > Screen.width * 0.2f &&
                                touchPosition.y < Screen.height * 0.8f)
                                m_PlaysFieldTweener.Play( true );
                        }
                    }
                    else if (State == EState.GameOver)
                    {
                        IsPressAvailable = false;
                        Reset();
                        State = EState.FrontEnd;
                        PlayBeep(TamagotchiBeepType.Other);
                    }
                }
            }
        }
    }

    public void ShowAdvert()
    {
        if( Advertisement.IsReady( "rewardedVideo" ) && m_UnpaidVersion == true )
        {
            m_RightWidget.playDirection = AnimationOrTween.Direction.Reverse;
            m_RightWidget.Play( true );


            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowResult;

            bool isAdReady = m_AdManager.PlayRandomAd( true );
            if( isAdReady == true )
                Advertisement.Show( "rewardedVideo", options );
        }
        else if( m_UnpaidVersion == true )
        {
            m_RightWidget.playDirection = AnimationOrTween.Direction.Reverse;
            m_RightWidget.Play( true );
            m_RightWidget.playDirection = AnimationOrTween.Direction.Toggle;

            m_AdManager.PlayRandomAd( false );
        }
    }

    void HandleShowResult( ShowResult result )
    {
        switch( result )
        {
            // if the player watches the ad all the way through
            case ShowResult.Finished:
                {
                    Debug.Log( "The ad was successfully shown." );

                    AddPlays( m_PlaysPerAd );
                    break;
                }

                // if the players skips the ad at any time
            case ShowResult.Skipped:
                {
                    Debug.Log( "The ad was skipped before reaching the end." );
                    break;
                }

            case ShowResult.Failed:
                {
                    m_AdManager.PlayRandomAd( false );
                    AddPlays( m_PlaysPerAd );

                    Debug.LogError( "The ad failed to be shown." );
                    break;
                }
        }
    }

    public void AddPlays( int numToAdd )
    {
        m_NumPlays += numToAdd;
        Debug.Log( "Plays now 1: " + m_NumPlays );

        if (m_NumPlays > currentPlayMaxNum)
        {
            m_NumPlays = currentPlayMaxNum;
        }

        if( m_NumPlays == 1 )
        {
            m_PlaysFieldBase.text = "1 Play";
        }
        else
        {
            m_PlaysFieldBase.text = m_NumPlays.ToString() + " Plays";
        }
        Debug.Log( "Plays now 1: " + m_NumPlays );
    }

    #endregion

    #region Member Functions
    #region Virtual Functions
    protected virtual void GamePlayUpdate()
    {
        
    }

    protected virtual void Reset()
    {
        Score = 0;
        m_foodCount = 0;
        m_drinkCount = 0;
        m_entertainmentCount = 0;

        if (m_foodLabel != null)
        {
            m_foodLabel.text = m_foodCount.ToString();
        }

        if (m_drinkLabel != null)
        {
            m_drinkLabel.text = m_drinkCount.ToString();
        }

        if (m_entertainmentLabel != null)
        {
            m_entertainmentLabel.text = m_entertainmentCount.ToString();
        }
    }

    public virtual void EnemyHitByBullet(GameObject bullet, GameObject enemy, float score)
    {
        Score += score;
    }

    public virtual void EnemyHitPlayer(GameObject enemy)
    {
        State = EState.GameOver;
    }

    public virtual void ItemCollected(GameObject item, float score)
    {
        Score += score;
    }

    public virtual void FoodCollected()
    {
        ++m_foodCount;
        if (m_foodLabel != null)
        {
            m_foodLabel.text = m_foodCount.ToString();
        }
        ExecutiveManager.ItemQuantity[(int)ExecutiveManager.NeedsItemType.Food]++;

        StatisticManager.IncrementStat(StatisticManager.StatType.STAT_NumExecutiveItemsCollectedEver, 1.0);
        ManagerHUD.UpdateExecutiveItem();
    }

    public virtual void DrinkCollected()
    {
        ++m_drinkCount;
        if (m_drinkLabel != null)
        {
            m_drinkLabel.text = m_drinkCount.ToString();
        }
        ExecutiveManager.ItemQuantity[(int)ExecutiveManager.NeedsItemType.Drink]++;

        StatisticManager.IncrementStat(StatisticManager.StatType.STAT_NumExecutiveItemsCollectedEver, 1.0);
        ManagerHUD.UpdateExecutiveItem();
    }

    public virtual void EntertainmentCollected()
    {
        ++m_entertainmentCount;
        if (m_entertainmentLabel != null)
        {
            m_entertainmentLabel.text = m_entertainmentCount.ToString();
        }
        ExecutiveManager.ItemQuantity[(int)ExecutiveManager.NeedsItemType.Entertainment]++;

        StatisticManager.IncrementStat(StatisticManager.StatType.STAT_NumExecutiveItemsCollectedEver, 1.0);
        ManagerHUD.UpdateExecutiveItem();
    }

    #endregion
    #region Member Functions
    public void PlayBeep(TamagotchiBeepType beepType = TamagotchiBeepType.Other)
    {
        switch(beepType)
        {
            case TamagotchiBeepType.Other:
                {
                    if(m_confirmBeepAudio == null)
                    {
                        m_confirmBeepAudio = SoundManager.GetAudioByName("Tamagotchi_Beep1");
                    }

                    SoundManager.Play2DSound(m_confirmBeepAudio.audioClip,
                        m_confirmBeepAudio.volumn, false, 1.0f,0 , 0 , SoundManager.EImportantLevel.High);

                    break;
                }
            case TamagotchiBeepType.UpDown:
                {
                    if(m_upDownBeepAudio == null)
                    {
                        m_upDownBeepAudio = SoundManager.GetAudioByName("Tamagotchi_Beep2");
                    }

                    SoundManager.Play2DSound(m_upDownBeepAudio.audioClip,
                        m_upDownBeepAudio.volumn, false, 1.0f, 0, 0, SoundManager.EImportantLevel.High);

                    break;
                }
            case TamagotchiBeepType.LeftRight:
                {
                    if(m_leftRightBeepAudio == null)
                    {
                        m_leftRightBeepAudio = SoundManager.GetAudioByName("Tamagotchi_Beep3");
                    }

                    SoundManager.Play2DSound(m_leftRightBeepAudio.audioClip,
                        m_leftRightBeepAudio.volumn, false, 1.0f, 0, 0, SoundManager.EImportantLevel.High);

                    break;
                }
        }
    }
    #endregion

    public void ForceBaseReset()
    {
        m_State = EState.FrontEnd;
    }
    #endregion
}
