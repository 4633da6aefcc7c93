/*
 * Runs a tree-chopping minigame in which the player stands left or right of a trunk and chops its
 * bottom segment, avoiding branches on their own side. The trunk is a fixed ring of reused segment
 * objects: each chop moves the bottom segment to the top with a new random branch, and every other
 * segment drops one slot. Start waits for save data, then builds the ring, the player sprites and
 * the timer bar. Each frame, GamePlayUpdate reads taps on either screen half, moves the player,
 * checks for a branch hit and starts the UpdateTree coroutine. A timer that drains over time and
 * refills with each chop, and any branch hit, both lead to PlayGameOverAnim; Reset and ForceReset
 * rebuild the ring in place, and the pause, ad, sound, vibration and power-mode hooks change flags
 * that the input loop reads.
 */
using System.Collections;
using UnityEngine;
using System;

public class TamagotchiTreeChopperManager : TamagotchiMinigameBase
{
    public struct StateData
    {
        public bool UnpaidVersion;
        public int NumPlays;
        public System.DateTime LastUpdateDate;
        public int HighScore;
        public bool FacebookLiked;
        public bool TwitterTweeted;
        public bool VibrateOn;
        public bool SoundOn;
        public bool PowerSaveMode;
    }

    /// <summary>
    /// One slot of the ring. SpawnBranch always sets branchLeft and branchRight together, so at
    /// most one is true. The branch object is parented to the segment, so it moves whenever the
    /// segment moves.
    /// </summary>
    private struct TreeSegment
    {
        public PowerModeSwitcher segment;
        public PowerModeSwitcher branch;
        public bool branchLeft;
        public bool branchRight;
        /// <summary>
        /// Ring index of the slot directly beneath this one, where slot 0 wraps to the last index.
        /// UpdateBranch reads it to keep branches on opposite sides out of adjacent slots.
        /// </summary>
        public int segmentBelow;
        public TamagotchiMinigame_DroppingItem fruit;
    }

    #region Serialized Timberman Variables
    [SerializeField] private int playerAnimOffset = 2;
    [SerializeField] private int unitsLostPerSec = 4;
    [SerializeField] private int unitsGained = 1;
    [SerializeField] private int initialUnits = 26;
    [SerializeField] private int maxUnits = 52;

    [Header("Branch Spawn Settings")]
    [SerializeField] private int LeftSpawnBoundary = 40;
    [SerializeField] private int RightSpawnBoundary = 80;
    /// <summary>
    /// Each branch on one side lowers that side's threshold by this amount, so runs on one side get
    /// less likely. Lowering leftChance moves rolls into the right band; lowering rightChance moves
    /// them into the no-branch band.
    /// </summary>
    [SerializeField] private int chanceDecreaseRate = 2;

    [Header("Player Settings")]
    [SerializeField] public GameObject m_playerRoot;
    [SerializeField] public int m_idleStance = 0;
    [SerializeField] public int m_choppingStance;
    [SerializeField] public int m_dazedStance;
    [SerializeField] public int m_bonkStance;
    [Header("Player Dimensions")]
    [SerializeField] private float playerWidth;
    [SerializeField] private float playerHeight;

    [Header("Tree Sprites")]
    [SerializeField] private GameObject m_TreeSegmentPrefab = null;
    [SerializeField] private GameObject m_BranchPrefab = null;
    [Header("Tree Animation Settings")]
    [SerializeField] private float segmentDisplacement = 4;
    [SerializeField] private float displacementHoldTime = 0.05f;
    [SerializeField] private float segmentDropTime = 0.05f;
    [SerializeField] private float AnimationTime = 0.3f;
    [SerializeField] private int AnimationSteps = 3;
    [SerializeField] private int TreeSegmentShift = 1;


    [Header("Game Timer Object")]
    [SerializeField] private GameObject[] m_Timer = null;
    [SerializeField] private UISprite[] m_TimerInner = null;
    [SerializeField] private UILabel[] timeOutLabels = null;

    [Header("Game Settings")]
    [SerializeField] private float gameOverAnimTime = 1.5f;
    [SerializeField] private float bonkDisplayTime = 0.5f;
    [SerializeField] private float InputYieldTime = 0.1f;

    [SerializeField] private int RewardEveryXSegment = 55;

    [Header("Tree Segment Dimensions")]
    [SerializeField] private float SegmentWidth;
    [SerializeField] private float SegmentHeight;
    [SerializeField] private UILabel m_PlaysField = null;
    [SerializeField] private int m_IncreasePerLikeTweet = 5;
    [Header("Sound Settings")]
    [SerializeField] private GameObject m_SoundManager = null;
    [SerializeField] private AudioSource m_MusicSource = null;
    [SerializeField] private UILabel m_SoundLabel = null;
    [Header("Vibrate Settings")]
    [SerializeField] private UILabel m_VibrateLabel = null;
    [Header("Button Objects")]
    [SerializeField] private GameObject m_LeftButton = null;
    [SerializeField] private GameObject m_RightButton = null;

    [SerializeField] private float m_DepressedTime = 0.2f;

    #endregion

    #region Private Variables
    /// <summary>
    /// Height of the play area in local units; Start divides it by SegmentHeight to size the ring.
    /// </summary>
    const float ScreenHeight = 64.0f;
    const float ScreenWidth = 64.0f;
    /// <summary>
    /// Circular buffer of trunk slots. head is the bottom slot that gets chopped and tail is the
    /// top slot that receives new branches; both advance by one, with wraparound, on each chop.
    /// </summary>
    TreeSegment[] tree;
    int head;
    int tail;
    int numberOfSegments;
    /// <summary>
    /// Live branch thresholds, moved by SpawnBranch and restored to the serialized boundaries on
    /// every empty slot and on Reset.
    /// </summary>
    int leftChance;
    int rightChance;

    private TamagotchiBackgroundManager m_backgroundManager;

    private float m_LeftButtonTimer;
    private float m_RightButtonTimer;

    private Vector3 m_playerLeftPos;
    private Vector3 m_playerRightPos;
    private bool m_PlayerOnLeft;
    /// <summary>
    /// True while UpdateTree is moving segments; GamePlayUpdate ignores all input, and skips the
    /// timer, while it is set.
    /// </summary>
    private bool animRunning = false;
    private bool gameOver = false;
    /// <summary>
    /// Set by a chop and consumed by the next UpdateTimer call, which adds unitsGained once and
    /// clears it.
    /// </summary>
    private bool woodChopped = false;
    /// <summary>
    /// Stays true unless a press was accepted this frame, so it decides whether GamePlayUpdate
    /// chops or returns the player to idle.
    /// </summary>
    private bool wasPressed = false;
    private bool nextBranchLeft = false;
    private bool nextBranchRight = false;
    /// <summary>
    /// While true, GamePlayUpdate neither drains the timer nor runs the game-over check. It is set
    /// at start, on reset and on pause or ad resume, and the next chop clears it.
    /// </summary>
    private bool firstPress;

    private int m_fruitCounter = 0;
    public bool m_VibrateOn = true;
    public bool m_SoundOn = true;

    private UISprite[] playerStates = null;
    private Vector3 playerOffset;
    /// <summary>
    /// Off-screen spot where unused branches and the flying cutting are parked.
    /// </summary>
    private Vector3 m_StorePos = new Vector3(-10000, -10000, -10000);
    private float time = 0.0f;
    private float inputTime = 0.0f;
    /// <summary>
    /// Remaining time in units; the same number is used directly as the pixel width of each timer
    /// bar sprite.
    /// </summary>
    private int currentTimerWidth;

    /// <summary>
    /// Holds the cutting clones. UpdateTree creates one only while m_CutCount is below 1, so index
    /// 0 is the single clone that every chop reuses until TrashCuttings destroys it.
    /// </summary>
    PowerModeSwitcher[] m_CuttingCollector = new PowerModeSwitcher[50];
    private int m_CutCount = 0;
    GameObject m_TreeSeg = null;
    private bool m_Advertising = false;
    /// <summary>
    /// Earliest Time.time at which another touch is accepted; each accepted touch pushes it 0.13
    /// seconds ahead.
    /// </summary>
    private float m_TimeTillNextTouch = 0.0f;
    /// <summary>
    /// Sound state last set by MuteAudio; InitAudio reapplies audio only when m_SoundOn has moved
    /// away from it.
    /// </summary>
    private bool m_OriginalAudioState;
    #endregion

    // Use this for initialization
    IEnumerator Start()
    {
        // The coroutine Start yields one frame at a time until the save data is loaded, so tree
        // stays null until then.
        while (!WoodGuyJrMainController.saveDataManager.isLoaded)
        {
            yield return null;
        }

        currentTimerWidth = initialUnits;

        firstPress = true;

        // Seeding from the rendered frame count varies the branch pattern between sessions.
        UnityEngine.Random.seed = Time.renderedFrameCount;
        m_backgroundManager = this.GetComponent<TamagotchiBackgroundManager>();

        // Side positions are offset from the trunk centre by SegmentWidth and shifted by
        // playerWidth.
        m_playerLeftPos = new Vector3(-SegmentWidth + playerWidth, 0, 0);
        m_playerRightPos = new Vector3(SegmentWidth + playerWidth, 0, 0);
        m_PlayerOnLeft = true;
        m_playerRoot.transform.localPosition = m_playerLeftPos;

        playerOffset = new Vector3(playerAnimOffset, 0, 0);

        // Gathers every stance sprite, inactive ones included. Stances are then shown and hidden
        // only through alpha, and the m_*Stance fields index into this array.
        playerStates = m_playerRoot.GetComponentsInChildren<UISprite>(true);
        for (int i = 0; i < playerStates.Length; ++i)
        {
            playerStates[i].alpha = 0;
            playerStates[i].enabled = true;
            playerStates[i].gameObject.SetActive(true);
            playerStates[i].gameObject.BroadcastMessage("Switch", SendMessageOptions.DontRequireReceiver);
        }
        playerStates[m_idleStance].alpha = 1;


        leftChance = LeftSpawnBoundary;
        rightChance = RightSpawnBoundary;

        // One slot more than fits on screen, so that a full column stays visible while a segment
        // moves. Example: SegmentHeight 16 gives ceil(64 / 16) + 1 = 5 slots.
        numberOfSegments = Mathf.CeilToInt((ScreenHeight / SegmentHeight)) + 1;

        tree = new TreeSegment[numberOfSegments];

        head = 0;
        tail = numberOfSegments - 1;

        for (int i = 0; i < numberOfSegments; ++i)
        {
            PowerModeSwitcher seg = Instantiate(m_TreeSegmentPrefab).GetComponent<PowerModeSwitcher>();
            seg.transform.parent = m_gamePlayRoot.transform;
            // The integer Random.Range excludes its upper bound, so a TreeSegmentShift of 1 gives
            // an x jitter of -1, 0 or 1. The y value stacks the slots upward from -1.5 heights;
            // with height 16 the slots sit at -24, -8, 8, 24 and 40.
            seg.transform.localPosition = new Vector3(UnityEngine.Random.Range(-TreeSegmentShift, TreeSegmentShift + 1), -SegmentHeight * 1.5f + i * SegmentHeight, 0);
            seg.transform.localScale = new Vector3(1, 1, 1);
            seg.gameObject.SetActive(true);
            seg.Switch();
            tree[i].segment = seg;

            PowerModeSwitcher branch = Instantiate(m_BranchPrefab).GetComponent<PowerModeSwitcher>();
            branch.transform.parent = seg.transform;
            branch.transform.localPosition = m_StorePos;
            branch.transform.localScale = new Vector3(1, 1, 1);
            branch.gameObject.SetActive(true);
            branch.Switch();
            tree[i].branch = branch;
            tree[i].fruit = branch.GetComponentInChildren<TamagotchiMinigame_DroppingItem>(true);

            // Links each slot to the one below it, wrapping slot 0 to the top slot.
            if (i == 0)
            {
                tree[i].segmentBelow = numberOfSegments - 1;
            }
            else
            {
                tree[i].segmentBelow = i - 1;
            }

            // The lower half of the ring starts without branches, so the first chops cannot hit
            // one. With 5 slots, slots 0 and 1 stay bare.
            if (i < numberOfSegments / 2)
            {
                tree[i].branchLeft = false;
                tree[i].branchRight = false;
            }
            else
            {
                UpdateBranch(ref tree[i]);
            }
        }

        // The templates are hidden only after all copies exist; each copy was activated explicitly
        // above.
        if (m_BranchPrefab != null)
        {
            m_BranchPrefab.SetActive(false);
        }
        if (m_TreeSegmentPrefab != null)
        {
            m_TreeSegmentPrefab.SetActive(false);
        }

        for (int i = 0; i < timeOutLabels.Length; ++i)
        {
            timeOutLabels[i].gameObject.SetActive(true);
            timeOutLabels[i].alpha = 0;
        }

        for (int i = 0; i < m_Timer.Length; ++i)
        {
            m_Timer[i].SetActive(true);
        }

        for (int i = 0; i < m_TimerInner.Length; ++i)
        {
            m_TimerInner[i].enabled = true;
            m_TimerInner[i].width = initialUnits;
        }

        // A play count of -1 is replaced with currentPlayMaxNum before the label is drawn.
        if (m_NumPlays == -1)
        {
            m_NumPlays = currentPlayMaxNum;
            Debug.Log("Plays now: " + m_NumPlays);
        }

        m_PlaysFieldBase = m_PlaysField;

        // The label uses the singular form for exactly one play.
        if (m_NumPlays == 1)
        {
            m_PlaysFieldBase.text = "1 Play";
        }
        else
        {
            m_PlaysFieldBase.text = m_NumPlays.ToString() + " Plays";
        }
    }

    /// <summary>
    /// Places or clears the branch on one slot and updates the spawn thresholds. When empty is
    /// true, isLeft is ignored.
    /// </summary>
    void SpawnBranch(bool isLeft, ref TreeSegment seg, bool empty)
    {
        // An empty slot restores both thresholds, which breaks any run of same-side branches.
        if (empty)
        {
            rightChance = RightSpawnBoundary;
            leftChance = LeftSpawnBoundary;

            seg.branchLeft = false;
            seg.branchRight = false;

            seg.branch.transform.localPosition = m_StorePos;
        }
        else
        {
            if (isLeft)
            {
                leftChance -= chanceDecreaseRate;
                rightChance = RightSpawnBoundary;

                // Branches sit 2 units inside the segment edge; the right-hand branch is mirrored
                // with a negative x scale so the same sprite points outward.
                seg.branch.transform.localPosition = new Vector3(-(SegmentWidth - 2), 0, 0);
                seg.branch.transform.localScale = new Vector3(1, 1, 1);
                seg.branchLeft = true;
                seg.branchRight = false;
            }
            else
            {
                rightChance -= chanceDecreaseRate;
                leftChance = LeftSpawnBoundary;

                seg.branch.transform.localPosition = new Vector3(SegmentWidth - 2, 0, 0);
                seg.branch.transform.localScale = new Vector3(-1, 1, 1);
                seg.branchLeft = false;
                seg.branchRight = true;
            }
        }
    }

    /// <summary>
    /// Chooses the branch for a slot that has just become the top of the ring. A side carried over
    /// from the previous call takes priority; otherwise the current thresholds are rolled. Each
    /// call also increments m_fruitCounter.
    /// </summary>
    void UpdateBranch(ref TreeSegment seg)
    {
        m_fruitCounter++;

        // A side held back by the adjacent-slot rule is placed here, one slot higher, without a
        // new roll.
        if (nextBranchLeft)
        {
            SpawnBranch(true, ref seg, false);
            nextBranchLeft = false;
        }
        else if (nextBranchRight)
        {
            SpawnBranch(false, ref seg, false);
            nextBranchRight = false;
        }
        else
        {

            // Example with leftChance 38 after one left branch and rightChance 80: a roll of 0 to
            // 38 gives a left branch, 39 to 80 a right branch, and 81 to 99 none.
            int choice = UnityEngine.Random.Range(0, 100);

            if (choice <= leftChance)
            {
                // A left branch directly above a right branch is never placed. This slot is left
                // bare and the left side is carried to the next slot, so there is always an empty
                // slot between branches on opposite sides.
                if (!tree[seg.segmentBelow].branchRight)
                {
                    SpawnBranch(true, ref seg, false);
                }
                else
                {
                    SpawnBranch(false, ref seg, true);
                    nextBranchLeft = true;
                }
            }
            else if (choice <= rightChance)
            {
                if (!tree[seg.segmentBelow].branchLeft)
                {
                    SpawnBranch(false, ref seg, false);
                }
                else
                {
                    // The same rule mirrored: this slot is left bare and the right side moves up
                    // one slot.
                    SpawnBranch(false, ref seg, true);
                    nextBranchRight = true;
                }
            }
            else
            {
                // A roll above rightChance leaves the slot bare and restores both thresholds.
                SpawnBranch(false, ref seg, true);
            }
        }
    }

    /// <summary>
    /// Lowers every slot except head by half a segment. UpdateTree calls it twice per chop, for a
    /// full one-slot drop, while head has already been placed at the top.
    /// </summary>
    void UpdateSegments()
    {

        for (int i = 0; i < numberOfSegments; ++i)
        {
            if (i != head)
            {
                tree[i].segment.transform.localPosition += new Vector3(0, -SegmentHeight / 2, 0);
            }
        }
    }
    /// <summary>
    /// Destroys the cutting clone so the next chop clones the current bottom segment again.
    /// </summary>
    void TrashCuttings()
    {
        for (int i = 0; i < m_CutCount; ++i)
        {
            DestroyImmediate(m_CuttingCollector[i].gameObject);
            m_CuttingCollector[i] = null;
        }
        m_CutCount = 0;
    }
    /// <summary>
    /// Animates one chop and advances the ring. The bottom segment is shoved sideways, a flying
    /// cutting is launched, the segment moves to the top slot, and the rest drop in two halves.
    /// Then head and tail advance, the new top slot gets a branch, and the new bottom slot is
    /// checked for a hit and scored.
    /// </summary>
    IEnumerator UpdateTree()
    {
        if (!gameOver)
        {
            animRunning = true;

            // The shove pushes the segment away from the player: a player on the left pushes it
            // toward positive x.
            tree[head].segment.transform.localPosition += new Vector3(m_PlayerOnLeft ? segmentDisplacement : -segmentDisplacement, 0, 0);
            yield return new WaitForSeconds(displacementHoldTime);

            // Only the first chop creates a clone; later chops reuse and reposition it.
            if (m_CutCount < 1)
            {

                m_CuttingCollector[m_CutCount] = Instantiate(tree[head].segment);
                m_CutCount++;
            }

            StartCoroutine(PlayWoodAnim(m_PlayerOnLeft, m_CuttingCollector[m_CutCount - 1].gameObject, tree[head].segment.transform.localPosition.y));
            // Moves head to the top slot's y with a new x jitter, the same formula Start uses for
            // index numberOfSegments - 1.
            tree[head].segment.transform.localPosition = new Vector3(UnityEngine.Random.Range(-TreeSegmentShift, TreeSegmentShift + 1), -SegmentHeight * 1.5f + (numberOfSegments - 1) * SegmentHeight, 0);
            UpdateSegments();

            yield return new WaitForSeconds(segmentDropTime);

            UpdateSegments();

            animRunning = false;

            // head and tail wrap independently, but they always stay adjacent in the ring, with
            // tail one slot behind head.
            if (head == numberOfSegments - 1)
            {
                head = 0;
            }
            else
            {
                head++;
            }

            if (tail == numberOfSegments - 1)
            {
                tail = 0;
            }
            else
            {
                tail++;
            }

            // After the advance, tail is the segment that was just moved to the top. Its
            // segmentBelow is the previous top slot, which the adjacent-slot rule needs.
            UpdateBranch(ref tree[tail]);
            CheckGameConditions(1);
        }
    }

    /// <summary>
    /// Ends the game if the player stands on the same side as a branch on the bottom slot, or if
    /// the timer is empty; otherwise it adds score. It is called with 0 before a chop and with 1
    /// after it.
    /// </summary>
    void CheckGameConditions(int score)
    {
        if ((m_PlayerOnLeft && tree[head].branchLeft) ||
            (!m_PlayerOnLeft && tree[head].branchRight) ||
             currentTimerWidth <= 0)
        {
            // StartCoroutine runs PlayGameOverAnim up to its first yield, which sets gameOver, so
            // a second call in the same frame cannot start the animation again.
            if (!gameOver)
            {
                StartCoroutine(PlayGameOverAnim(currentTimerWidth <= 0));
            }
        }
        else
        {

            Score += score;
        }
    }

    /// <summary>
    /// Shows the game-over pose. A timeout shows the time-out labels and hides the timer bar; a
    /// branch hit shows the bonk sprite instead. The dazed sprite is mirrored for a player on the
    /// right. After gameOverAnimTime in total, everything is hidden and the base state moves to
    /// GameOver, unless the base state is Attract.
    /// </summary>
    IEnumerator PlayGameOverAnim(bool timeOut)
    {
        // The save is requested before gameOver is set, still within the same synchronous part of
        // the coroutine.
        WoodGuyJrMainController.saveDataManager.ExecuteAndroidSave();
        gameOver = true;
        playerStates[m_idleStance].alpha = 0;
        playerStates[m_choppingStance].alpha = 0;

        playerStates[m_dazedStance].alpha = 1;

        if (timeOut)
        {
            for (int i = 0; i < timeOutLabels.Length; ++i)
            {
                timeOutLabels[i].alpha = 1;
            }
            for (int i = 0; i < m_TimerInner.Length; ++i)
            {
                m_TimerInner[i].alpha = 0;
            }
        }
        else
        {

            playerStates[m_bonkStance].alpha = 1;
        }

        if (!m_PlayerOnLeft)
        {


            playerStates[m_dazedStance].flip = UIBasicSprite.Flip.Horizontally;
        }

        yield return new WaitForSeconds(bonkDisplayTime);

        playerStates[m_bonkStance].alpha = 0;

        // The two waits add up to gameOverAnimTime. With the defaults that is 0.5 seconds of bonk,
        // then 1.0 second more of the dazed pose.
        yield return new WaitForSeconds(gameOverAnimTime - bonkDisplayTime);

        playerStates[m_dazedStance].alpha = 0;
        playerStates[m_dazedStance].flip = UIBasicSprite.Flip.Nothing;

        for (int i = 0; i < timeOutLabels.Length; ++i)
        {
            timeOutLabels[i].alpha = 0;
        }

        if (State != EState.Attract)
        {
            State = EState.GameOver;
        }
    }

    /// <summary>
    /// Toggles m_PauseState. Entering the pause sets firstPress, so after resuming the timer stays
    /// frozen until the player chops again.
    /// </summary>
    public void PauseGame()
    {
        if (m_PauseState)
        {
            Time.timeScale = 1.0f;
        }
        else
        {
            Time.timeScale = 1.0f;

            firstPress = true;
        }

        m_PauseState = !m_PauseState;
    }

    /// <summary>
    /// Called with false when an ad starts and with true when it ends. Start pauses input and marks
    /// the ad. End unpauses only if the game is paused, sets firstPress so the timer waits for the
    /// next chop, and always clears the ad flag.
    /// </summary>
    public void AdvertisementInProgress(bool AdComplete)
    {
        if (!AdComplete)
        {
            m_PauseState = true;
            Time.timeScale = 1.0f;

            m_Advertising = true;
        }
        // Logs when an end-of-ad call arrives while not paused or without an ad marked.
        if (AdComplete && !m_PauseState || (AdComplete && !m_Advertising))
        {
            Debug.Log("We've somehow triggered an 'unpause' from advertisements, but the game is unpaused.");
        }
        if (AdComplete && m_PauseState)
        {

            m_PauseState = false;

            firstPress = true;
        }
        if (AdComplete)
        {
            m_Advertising = false;
        }
    }

    /// <summary>
    /// Drains one timer unit per 1/unitsLostPerSec seconds and adds unitsGained after a chop,
    /// keeping the value between 0 and maxUnits. It then copies the value into every timer bar
    /// width. Example with defaults: 26 units at 4 per second empty in 6.5 seconds without
    /// chopping.
    /// </summary>
    void UpdateTimer()
    {
        if (!gameOver && !m_PauseState)
        {
            time += Time.deltaTime;

            if (time >= (1.0f / unitsLostPerSec))
            {
                currentTimerWidth -= 1;


                if (currentTimerWidth <= 0)
                {
                    currentTimerWidth = 0;
                }

                // The accumulator resets to zero rather than subtracting the period, so at most
                // one unit is lost per call.
                time = 0;
            }


            if (woodChopped)
            {
                currentTimerWidth += unitsGained;


                if (currentTimerWidth >= maxUnits)
                {
                    currentTimerWidth = maxUnits;
                }

                woodChopped = false;
            }

            for (int i = 0; i < m_TimerInner.Length; ++i)
            {
                m_TimerInner[i].width = currentTimerWidth;
            }

        }
    }

    /// <summary>
    /// Handles input and the timer each frame. Both happen only when no chop animation is running,
    /// the input cooldown has passed, and neither a pause nor an ad is active, so the timer also
    /// stops during those times.
    /// </summary>
    protected override void GamePlayUpdate()
    {
        base.GamePlayUpdate();

        // After a chop, inputTime is set to InputYieldTime; it has to count down to zero before
        // the next input is read.
        inputTime -= Time.deltaTime;

        m_RightWidget.playDirection = AnimationOrTween.Direction.Toggle;

        if (!animRunning && inputTime <= 0.0f && !m_PauseState && !m_Advertising)
        {

            bool isRight = false;
            // Assume no press; an accepted tap on either screen half clears this flag.
            wasPressed = true;
            if ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) || Input.GetMouseButtonDown(0))
            {
                // A stamp below 0.1 is first reset to the current time, and a touch is accepted
                // only once Time.time has passed the stamp.
                if (m_TimeTillNextTouch < 0.1f)
                {
                    m_TimeTillNextTouch = Time.time;
                }

                if (Time.time > m_TimeTillNextTouch)
                {
                    m_TimeTillNextTouch = Time.time + 0.13f;

                    //Get the first touchpoint on the screen, if any (using mouse to debug) 
                    Vector2 touchPoint = Input.mousePosition;
                    float screenHalf = Screen.width * 0.5f;
                    // Screen y counts up from the bottom, so taps in the top 20% of the screen are
                    // ignored. A tap exactly on the centre line is also ignored.
                    if (touchPoint.y < Screen.height * 0.8f)
                    {
                        if (touchPoint.x > screenHalf)
                        {
                            isRight = true;
                            wasPressed = false;
                            PressButtons(false);
                        }
                        else if (touchPoint.x < screenHalf)
                        {
                            isRight = false;
                            wasPressed = false;
                            PressButtons(true);
                        }
                        else
                        {
                            wasPressed = true;
                        }
                    }
                }

            }

            // The drain and the timeout check start only after the first chop, so a new round
            // waits for the player.
            if (!firstPress)
            {
                UpdateTimer();
                CheckGameConditions(0);
            }


            if (isRight && !gameOver && !wasPressed)
            {

                if (m_VibrateOn)
                {
                    Vibration.Vibrate(100);
                }
                DpadRightPressed();
                // Checks the current bottom slot right after the player moves, so stepping under a
                // branch ends the game before the chop. If it does, gameOver is already true and
                // UpdateTree does nothing.
                CheckGameConditions(0);
                StartCoroutine(UpdateTree());
                // Starts the input cooldown; animRunning also blocks input until UpdateTree
                // finishes its drops.
                inputTime = InputYieldTime;
                wasPressed = true;


                firstPress = false;
            }
            else if (!isRight && !gameOver && !wasPressed)
            {

                if (m_VibrateOn)
                {
                    Vibration.Vibrate(100);
                }
                DpadLeftPressed();
                CheckGameConditions(0);
                StartCoroutine(UpdateTree());
                inputTime = InputYieldTime;
                wasPressed = true;

                firstPress = false;
            }
            else if (!gameOver)
            {
                ResetPlayerAnim();
            }

        }
    }

    /// <summary>
    /// Turning the component off and on again restarts the button's press effect.
    /// </summary>
    void PressButtons(bool isLeft)
    {
        if (isLeft)
        {
            m_LeftButton.GetComponent<ResetChildrenTweensOnEnable>().enabled = false;
            m_LeftButton.GetComponent<ResetChildrenTweensOnEnable>().enabled = true;
        }
        else
        {
            m_RightButton.GetComponent<ResetChildrenTweensOnEnable>().enabled = false;
            m_RightButton.GetComponent<ResetChildrenTweensOnEnable>().enabled = true;
        }
    }

    /// <summary>
    /// The label shows the new setting; turning vibration on gives a 200 ms pulse.
    /// </summary>
    public void ToggleVibrate()
    {
        if (m_VibrateOn)
        {
            m_VibrateLabel.text = "Vibration Off";
        }
        else
        {
            m_VibrateLabel.text = "Vibration On";
            Vibration.Vibrate(200);
        }
        m_VibrateOn = !m_VibrateOn;
    }

    /// <summary>
    /// Applies loaded settings to the UI. The play limit rises by m_IncreasePerLikeTweet for each
    /// of the tweet and like flags; with 5, both flags give m_StartPlaysNum + 10. Every high score
    /// label is then refreshed.
    /// </summary>
    public void LoadedStateFromSave()
    {
        if (!m_VibrateOn)
        {
            m_VibrateLabel.text = "Vibration Off";
        }

        if (!m_SoundOn)
        {
            m_SoundManager.SetActive(false);
            m_MusicSource.Stop();
            m_SoundLabel.text = "UNMUTE AUDIO";
        }

        if (WoodGuyJrMainController.twitterTweeted && WoodGuyJrMainController.facebookLiked)
        {
            currentPlayMaxNum = m_StartPlaysNum + (m_IncreasePerLikeTweet * 2);
        }
        else if (WoodGuyJrMainController.twitterTweeted || WoodGuyJrMainController.facebookLiked)
        {
            currentPlayMaxNum = m_StartPlaysNum + (m_IncreasePerLikeTweet);
        }
        else
        {

            currentPlayMaxNum = m_StartPlaysNum;
        }

        for (int i = 0; i < m_highScoreLabelVals.Length; ++i)
        {
            m_highScoreLabelVals[i].text = m_HighScore.ToString();
        }

        AddPlays(0);
    }

    /// <summary>
    /// Switches the sound manager and music on or off together and records the result for
    /// InitAudio.
    /// </summary>
    public void MuteAudio()
    {
        if (m_SoundOn)
        {
            m_SoundManager.SetActive(false);
            m_MusicSource.Stop();

            m_SoundOn = false;

            m_SoundLabel.text = "UNMUTE AUDIO";
        }
        else
        {
            m_SoundManager.SetActive(true);
            m_MusicSource.Play();

            m_SoundOn = true;

            m_SoundLabel.text = "MUTE AUDIO";
        }

        m_OriginalAudioState = m_SoundOn;
    }

    /// <summary>
    /// Reapplies audio only when m_SoundOn differs from the state MuteAudio last recorded.
    /// </summary>
    void InitAudio()
    {
        if (m_OriginalAudioState != m_SoundOn)
        {
            if (!m_SoundOn)
            {
                m_SoundManager.SetActive(false);
                m_MusicSource.Stop();

                m_SoundLabel.text = "UNMUTE AUDIO";
            }
            else
            {
                m_SoundManager.SetActive(true);
                m_MusicSource.Play();

                m_SoundLabel.text = "MUTE AUDIO";
            }
        }
    }

    /// <summary>
    /// Returns the round to its starting layout. It stops coroutines, restores sprites, the timer
    /// bar and the thresholds, re-lays every slot, and rerolls the upper half's branches the same
    /// way Start does.
    /// </summary>
    protected override void Reset()
    {
        // Stopping coroutines first ends any chop, flying cutting or game-over animation that is
        // still running, so none of them can move objects after the reset.
        StopAllCoroutines();
        playerStates[m_dazedStance].alpha = 0;
        playerStates[m_dazedStance].flip = UIBasicSprite.Flip.Nothing;

        for (int i = 0; i < timeOutLabels.Length; ++i)
        {
            timeOutLabels[i].alpha = 0;
        }

        if (State != EState.Attract)
        {
            State = EState.GameOver;
        }

        base.Reset();

        if (m_backgroundManager != null)
        {
            m_backgroundManager.Reset();
        }

        m_playerRoot.transform.localPosition = m_playerLeftPos;
        m_PlayerOnLeft = true;
        gameOver = false;
        woodChopped = false;
        animRunning = false;
        wasPressed = false;
        firstPress = true;


        playerStates[m_idleStance].flip = UIBasicSprite.Flip.Nothing;
        playerStates[m_choppingStance].flip = UIBasicSprite.Flip.Nothing;
        playerStates[m_dazedStance].flip = UIBasicSprite.Flip.Nothing;

        playerStates[m_idleStance].alpha = 1;
        playerStates[m_dazedStance].alpha = 0;
        playerStates[m_choppingStance].alpha = 0;

        for (int i = 0; i < timeOutLabels.Length; ++i)
        {
            timeOutLabels[i].alpha = 0;
        }

        for (int i = 0; i < m_TimerInner.Length; ++i)
        {
            m_TimerInner[i].alpha = 1;
        }

        leftChance = LeftSpawnBoundary;
        rightChance = RightSpawnBoundary;

        for (int i = 0; i < m_TimerInner.Length; ++i)
        {
            // Refills the stored value and every timer bar width together.
            m_TimerInner[i].width = currentTimerWidth = initialUnits;
        }

        m_fruitCounter = 0;

        for (int i = 0; i < numberOfSegments; ++i)
        {
            tree[i].segment.transform.localPosition = new Vector3(UnityEngine.Random.Range(-TreeSegmentShift, TreeSegmentShift + 1), -SegmentHeight * 1.5f + i * SegmentHeight, 0);

            // Every branch is parked first; UpdateBranch then places branches only in the upper
            // half.
            tree[i].branch.transform.localPosition = m_StorePos;

            if (i < numberOfSegments / 2)
            {
                tree[i].branchLeft = false;
                tree[i].branchRight = false;
            }
            else
            {
                UpdateBranch(ref tree[i]);
            }
        }

        // head and tail are restored after the reroll. UpdateBranch reads only segmentBelow, so
        // this order has no effect on the result.
        head = 0;
        tail = numberOfSegments - 1;
        UnityEngine.Random.seed = Time.renderedFrameCount;

    }

    /// <summary>
    /// Puts the player back at the side position, which removes the chop nudge, and shows the idle
    /// sprite mirrored when the player is on the right.
    /// </summary>
    private void ResetPlayerAnim()
    {
        if (m_PlayerOnLeft)
        {
            playerStates[m_idleStance].flip = UIBasicSprite.Flip.Nothing;
            m_playerRoot.transform.localPosition = m_playerLeftPos;
        }
        else
        {

            playerStates[m_idleStance].flip = UIBasicSprite.Flip.Horizontally;
            playerStates[m_choppingStance].flip = UIBasicSprite.Flip.Nothing;
            m_playerRoot.transform.localPosition = m_playerRightPos;
        }

        playerStates[m_idleStance].alpha = 1;
        playerStates[m_choppingStance].alpha = 0;
    }

    /// <summary>
    /// Switches to the chopping pose on the left and marks a chop for UpdateTimer.
    /// </summary>
    void DpadLeftPressed()
    {
        PlayBeep(TamagotchiBeepType.LeftRight);

        playerStates[m_idleStance].alpha = 0;
        playerStates[m_choppingStance].alpha = 1;
        playerStates[m_idleStance].flip = UIBasicSprite.Flip.Nothing;

        // playerOffset nudges the player toward the trunk during the chop; ResetPlayerAnim takes
        // the nudge away.
        m_playerRoot.transform.localPosition = m_playerLeftPos + playerOffset;
        m_PlayerOnLeft = true;
        woodChopped = true;
    }

    /// <summary>
    /// The right-side counterpart of DpadLeftPressed: both sprites are mirrored, and the nudge is
    /// subtracted because the trunk lies toward negative x.
    /// </summary>
    void DpadRightPressed()
    {
        PlayBeep(TamagotchiBeepType.LeftRight);

        playerStates[m_idleStance].alpha = 0;
        playerStates[m_choppingStance].alpha = 1;

        playerStates[m_idleStance].flip = UIBasicSprite.Flip.Horizontally;
        playerStates[m_choppingStance].flip = UIBasicSprite.Flip.Horizontally;

        m_playerRoot.transform.localPosition = m_playerRightPos - playerOffset;
        m_PlayerOnLeft = false;
        woodChopped = true;
    }

    /// <summary>
    /// Moves the cutting away from the player in AnimationSteps equal jumps, 32 units in total,
    /// then parks it off screen. Example with 3 steps over 0.3 seconds: x = 10.67, 21.33 and 32,
    /// each shown for 0.1 seconds.
    /// </summary>
    IEnumerator PlayWoodAnim(bool playerOnLeft, GameObject cutting, float height)
    {
        cutting.SetActive(true);
        cutting.transform.parent = m_gamePlayRoot.transform;
        cutting.transform.localScale = new Vector3(1, 1, 1);

        for (int i = 0; i < AnimationSteps; ++i)
        {
            if (playerOnLeft)
            {
                cutting.transform.localPosition = new Vector3((i + 1) * (32.0f / AnimationSteps), height, 0);
            }
            else
            {
                cutting.transform.localPosition = new Vector3(-((i + 1) * (32.0f / AnimationSteps)), height, 0);
            }

            yield return new WaitForSeconds(AnimationTime / AnimationSteps);
        }

        cutting.transform.localPosition = m_StorePos;
    }

    /// <summary>
    /// Full reset: audio first, then the round reset, then the cutting clone is destroyed and the
    /// bonk sprite is hidden, which Reset leaves showing. AddPlays(0) and ForceBaseReset run last.
    /// </summary>
    public void ForceReset()
    {
        InitAudio();
        Reset();
        TrashCuttings();
        playerStates[m_bonkStance].alpha = 0;
        AddPlays(0);
        ForceBaseReset();
    }

    /// <summary>
    /// Calls Switch on every segment, branch and cutting clone. tree is null until Start has
    /// finished waiting for the save, and empty collector slots are skipped.
    /// </summary>
    public void SwitchPowerMode()
    {
        if (tree != null)
        {
            for (int i = 0; i < tree.Length; ++i)
            {
                tree[i].segment.Switch();
                tree[i].branch.Switch();
            }
        }
        for (int i = 0; i < m_CuttingCollector.Length; ++i)
        {
            if (m_CuttingCollector[i] != null)
            {
                m_CuttingCollector[i].Switch();
            }
        }
    }
}
