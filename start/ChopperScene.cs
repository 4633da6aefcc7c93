// The `chopper` scene: the mobile tree-chopping app as it ships. The main controller with its day/night
// look and switchers, the tree chopper (background layers, input, start/gameplay/game-over roots, the
// player's poses, the timer bar, the tree-segment and branch prefabs), the save manager, the ads with
// two house ads, the leaderboard, the unlimited-play purchase, the sounds and music, and the buttons.
using System;
using UnityEngine;
using static Start.SceneBuilder;

namespace Start
{
    public static class ChopperScene
    {
        /// <summary>Builds the app; the cards scene builds it with the chopper inactive.</summary>
        public static TamagotchiTreeChopperManager Build(bool chopperActive)
        {
            // Both the options icon and the pause button start with pauseHigh. The controller is
            // given both sprites as m_PauseSpriteHigh and m_PauseSpriteLow.
            Sprite pauseHigh = new Sprite("pause_high");
            Sprite pauseLow = new Sprite("pause_low");

            GameObject main = Obj("MainController");
            // The scene starts in its day look: the night sky is inactive, the day sky is active,
            // the stars sprite is disabled and the sun is enabled. The controller's powered and
            // unpowered lists name these same objects and components.
            GameObject nightSky = Obj("NightSky", main, false);
            Sprite("NightSkySprite", nightSky, "sky_night");
            GameObject daySky = Obj("DaySky", main);
            Sprite("DaySkySprite", daySky, "sky_day");
            UISprite stars = Sprite("Stars", main, "stars");
            stars.enabled = false;
            UISprite sun = Sprite("Sun", main, "sun");
            UISprite ground = Sprite("Ground", main, "ground_day");
            // This switcher swaps the ground's sprite name and tint. The powered state uses
            // ground_night tinted (0.4, 0.4, 0.7), and the unpowered state uses ground_day in
            // white. The trunk and branch prefabs below use the same pattern.
            Add<PowerModeSwitcher>(ground.gameObject, "m_sprite", ground, "m_spriteName_powered", "ground_night", "m_spriteName_unpowered", "ground_day",
                "m_spriteColor_powered", new Color(0.4f, 0.4f, 0.7f), "m_spriteColor_unpowered", Color.white);
            GameObject lamp = Obj("Lamp", main);
            GameObject lampOn = Obj("LampOn", lamp, false);
            Sprite("LampLight", lampOn, "lamp_on");
            GameObject lampOff = Obj("LampOff", lamp);
            Sprite("LampDark", lampOff, "lamp_off");
            // The lamp uses the object-list form of the switcher instead: LampOn goes with the
            // powered state and LampOff with the unpowered one. LampOn starts inactive to match
            // the day look.
            Add<PowerModeSwitcher>(lamp, "m_poweredGameObject", new[] { lampOn }, "m_unpoweredGameObject", new[] { lampOff });
            WoodGuyJrMainController controller = Add<WoodGuyJrMainController>(main);

            // The sounds: the three beeps on the SoundManager (which the chopper mutes by deactivating it) and the music.
            GameObject soundObject = Obj("SoundManager");
            // With playOnAwake off, the effects source makes no sound until the SoundManager plays
            // a clip through it. The three entries are looked up by the names Tamagotchi_Beep1 to
            // Tamagotchi_Beep3, at volumes 1, 0.8 and 0.8.
            AudioSource sfx = Add<AudioSource>(soundObject, "playOnAwake", false);
            Add<SoundManager>(soundObject, "m_audioSource", sfx, "m_audioList", new[]
            {
                (AudioData)Make<AudioData>("name", "Tamagotchi_Beep1", "audioClip", new AudioClip("beep_confirm"), "volumn", 1f),
                (AudioData)Make<AudioData>("name", "Tamagotchi_Beep2", "audioClip", new AudioClip("beep_updown"), "volumn", 0.8f),
                (AudioData)Make<AudioData>("name", "Tamagotchi_Beep3", "audioClip", new AudioClip("beep_chop"), "volumn", 0.8f),
            });
            // The theme clip loops. The source is handed to the chopper as m_MusicSource.
            AudioSource music = Add<AudioSource>(Obj("Music"), "clip", new AudioClip("chopper_theme"), "loop", true);

            // The tree chopper and its screens.
            GameObject chopperObject = Obj("TreeChopper", null, chopperActive);
            // The chopper has its own NBInput. Everything below TreeChopper inherits its active
            // state from chopperActive.
            Add<NBInput>(chopperObject);
            GameObject startRoot = Obj("StartRoot", chopperObject);
            Label("TapToStart", startRoot, "Tap to chop!");
            UILabel plays = Label("PlaysLabel", startRoot, "");
            // The plays label is passed to the chopper twice, as m_PlaysFieldBase and as
            // m_PlaysField. Its tween goes in as m_PlaysFieldTweener.
            UIPlayTween playsTween = Add<UIPlayTween>(plays.gameObject);
            GameObject gamePlayRoot = Obj("GamePlayRoot", chopperObject);
            UILabel score = Label("ScoreLabel", gamePlayRoot, "0");
            // The stance numbers given to the chopper run from 0 to 3 and follow the order in
            // which these four pose sprites are added: idle, chopping, dazed, bonk.
            GameObject player = Obj("Lumberjack", gamePlayRoot);
            Sprite("PlayerIdle", player, "player_idle");
            Sprite("PlayerChopping", player, "player_chop");
            Sprite("PlayerDazed", player, "player_dazed");
            Sprite("PlayerBonk", player, "bonk");
            GameObject timer = Obj("TimerBar", gamePlayRoot);
            UISprite timerInner = Sprite("TimerInner", timer, "timer_fill");
            UILabel timeOut = Label("TimeOutLabel", gamePlayRoot, "Time's up!");
            GameObject gameOverRoot = Obj("GameOverRoot", chopperObject);
            Label("GameOverLabel", gameOverRoot, "Game Over");
            UILabel finalScore = Label("FinalScoreLabel", gameOverRoot, "0");
            GameObject highScoreRoot = Obj("HighScoreRoot", chopperObject);
            UILabel highScoreTitle = Label("HighScoreTitle", highScoreRoot, "High Score");
            UILabel highScore = Label("HighScoreLabel", highScoreRoot, "0");
            UILabel fps = Label("FPSLabel", chopperObject, "");

            // The background layers scroll behind the tree; their templates stay hidden.
            GameObject cloud = Obj("Cloud", gamePlayRoot);
            // The cloud and grass objects sit under the gameplay root and serve as the
            // backgroundPrefab of the two layers below.
            Sprite("CloudSprite", cloud, "cloud");
            GameObject grass = Obj("Grass", gamePlayRoot);
            Sprite("GrassSprite", grass, "grass");
            Type layer = typeof(TamagotchiBackgroundManager.BackgroundSettings);
            // Clouds move at half speed with a move range of 20 and a dropping frequency of 24.
            // Grass moves at full speed with a range of 4 and a frequency of 16; it is continuous
            // and has a 0.3 possibility of changing direction. Both layers move Up2Down.
            Add<TamagotchiBackgroundManager>(chopperObject, "m_gamePlayRoot", gamePlayRoot, "m_backgrounds", new[]
            {
                Make(layer, "backgroundPrefab", cloud, "movingSpeedMultiplier", 0.5f, "backgroundMoveRange", 20f, "backgroundDroppingFrequency", 24f,
                    "movingDirection", TamagotchiBackgroundManager.EBackgroundMovementType.Up2Down),
                Make(layer, "backgroundPrefab", grass, "movingSpeedMultiplier", 1f, "backgroundMoveRange", 4f, "backgroundDroppingFrequency", 16f,
                    "isContinuous", true, "backgroundDirectionChangePossibility", 0.3f, "movingDirection", TamagotchiBackgroundManager.EBackgroundMovementType.Up2Down),
            });

            // The options: the widget the unpaid version shows, and the buttons wired to the main controller.
            GameObject options = Obj("Options");
            // The options widget's tween becomes the chopper's m_RightWidget. Its icon becomes the
            // controller's m_OptionsMenuSprite.
            GameObject optionsWidget = Obj("OptionsWidget", options);
            UIPlayTween optionsTween = Add<UIPlayTween>(optionsWidget);
            SpriteRenderer optionsIcon = Add<SpriteRenderer>(Obj("OptionsIcon", optionsWidget), "sprite", pauseHigh);
            // The target methods are named as strings, so they must match the controller's method
            // names exactly.
            Button("WatchAdButton", optionsWidget, "Watch Ad", controller, "ShowAdvert");
            // The labels of the mute, vibrate and day/night buttons are kept for wiring. The
            // chopper gets the first two as m_SoundLabel and m_VibrateLabel, and the controller
            // gets the third as m_PowerLabel.
            UILabel muteLabel = Button("MuteButton", options, "MUTE AUDIO", controller, "MuteSwitch").GetComponent<UILabel>();
            UILabel vibrateLabel = Button("VibrateButton", options, "Vibration On", controller, "VibrateSwitch").GetComponent<UILabel>();
            UILabel dayNightLabel = Button("DayNightButton", options, "Day Mode", controller, "SwapState").GetComponent<UILabel>();
            // The pause button is built by hand: a UIButton whose onClick delegate calls PauseGame
            // on the controller. Its SpriteRenderer becomes the controller's m_PlaysMenuSprite.
            GameObject pauseButton = Obj("PauseButton", options);
            SpriteRenderer pauseIcon = Add<SpriteRenderer>(pauseButton, "sprite", pauseHigh);
            Add<UIButton>(pauseButton, "onClick", new[] { new EventDelegate(controller, "PauseGame") });
            GameObject facebook = Obj("FacebookButton", options);
            Add<UILabel>(facebook, "mText", "Like us");
            // Each social button has an in-app address and an in-browser address, chosen by its
            // OpenURL type.
            Add<OpenURL>(facebook, "m_type", OpenURL.UrlType.Facebook, "m_url_inApp", "fb://page/example", "m_url_inBrowser", "https://www.facebook.com/example");
            GameObject twitter = Obj("TwitterButton", options);
            Add<UILabel>(twitter, "mText", "Tweet");
            // The enum member is spelled Twiter as it stands in OpenURL.UrlType.
            Add<OpenURL>(twitter, "m_type", OpenURL.UrlType.Twiter, "m_url_inApp", "twitter://post?message=chopping", "m_url_inBrowser", "https://twitter.com/intent/tweet?text=chopping");
            GameObject leaderboardButton = Obj("LeaderboardButton", options);
            Add<UILabel>(leaderboardButton, "mText", "Leaderboard");
            // The leaderboard component lives on its button and is handed to the controller as
            // m_leaderboard.
            ChopperLeaderboard leaderboard = Add<ChopperLeaderboard>(leaderboardButton);
            GameObject leftButton = Obj("LeftButton", options);
            // The left and right buttons each get ResetChildrenTweensOnEnable and a child press
            // tween. The chopper receives the button objects as m_LeftButton and m_RightButton.
            Add<ResetChildrenTweensOnEnable>(leftButton);
            Add<UIPlayTween>(Obj("LeftButtonPress", leftButton));
            GameObject rightButton = Obj("RightButton", options);
            Add<ResetChildrenTweensOnEnable>(rightButton);
            Add<UIPlayTween>(Obj("RightButtonPress", rightButton));

            // The tree's prefabs: a trunk segment and a branch, each with its day and night sprite.
            GameObject segment = Prefab("TreeSegment");
            // The trunk segment and the branch switch between day and night sprites with the same
            // tints the ground uses.
            UISprite trunk = Add<UISprite>(segment, "mSpriteName", "trunk_day");
            Add<PowerModeSwitcher>(segment, "m_sprite", trunk, "m_spriteName_powered", "trunk_night", "m_spriteName_unpowered", "trunk_day",
                "m_spriteColor_powered", new Color(0.4f, 0.4f, 0.7f), "m_spriteColor_unpowered", Color.white);
            GameObject branch = Prefab("Branch");
            UISprite branchSprite = Add<UISprite>(branch, "mSpriteName", "branch_day");
            Add<PowerModeSwitcher>(branch, "m_sprite", branchSprite, "m_spriteName_powered", "branch_night", "m_spriteName_unpowered", "branch_day",
                "m_spriteColor_powered", new Color(0.4f, 0.4f, 0.7f), "m_spriteColor_unpowered", Color.white);

            // The app's services.
            MobileSaveDataManager save = Add<MobileSaveDataManager>(Obj("SaveDataManager"));
            // InfinitePlay goes only to the controller, as m_infinitePlay.
            InfinitePlay infinitePlay = Add<InfinitePlay>(Obj("InfinitePlay"));
            MultipleAdvertisingManager ads = Add<MultipleAdvertisingManager>(Obj("AdManager"));
            // The nested Adverts type is looked up by name through SceneBuilder.Nested instead of
            // typeof.
            Type advert = SceneBuilder.Nested(typeof(MultipleAdvertisingManager), "Adverts");
            // Both house ads have a showing chance of 1.
            Set(ads, "m_PreferredAdvertisementList", new[]
            {
                Make(advert, "m_Advertisement", HouseAd("HouseAd1", "Play our racing game!", ads), "m_ChanceOfShowing", 1f),
                Make(advert, "m_Advertisement", HouseAd("HouseAd2", "Try our card game!", ads), "m_ChanceOfShowing", 1f),
            });

            // The chopper gets a player height of 16 with zero width, and tree segments of 12 by
            // 16. It receives the SoundManager object itself rather than the component, together
            // with the shared ad manager that the controller also gets.
            TamagotchiTreeChopperManager chopper = Add<TamagotchiTreeChopperManager>(chopperObject,
                "m_minigameType", TamagotchiMinigameBase.MinigameType.WoodGuy,
                "m_startRoot", startRoot, "m_gamePlayRoot", gamePlayRoot, "m_gameOverRoot", gameOverRoot,
                "m_scoreLabel", new[] { score, finalScore }, "m_highScoreRoot", highScoreRoot,
                "m_highScoreLabels", new[] { highScoreTitle }, "m_highScoreLabelVals", new[] { highScore },
                "m_PlaysFieldBase", plays, "m_PlaysFieldTweener", playsTween, "m_RightWidget", optionsTween, "m_FPScounter", fps,
                "m_AdManager", ads,
                "m_playerRoot", player, "m_idleStance", 0, "m_choppingStance", 1, "m_dazedStance", 2, "m_bonkStance", 3,
                "playerWidth", 0f, "playerHeight", 16f, "SegmentWidth", 12f, "SegmentHeight", 16f,
                "m_TreeSegmentPrefab", segment, "m_BranchPrefab", branch,
                "m_Timer", new[] { timer }, "m_TimerInner", new[] { timerInner }, "timeOutLabels", new[] { timeOut },
                "m_PlaysField", plays, "m_SoundManager", soundObject, "m_MusicSource", music, "m_SoundLabel", muteLabel,
                "m_VibrateLabel", vibrateLabel, "m_LeftButton", leftButton, "m_RightButton", rightButton);

            // The controller is wired last because every field here refers to objects built above.
            Set(controller, "m_chopperManager", chopper, "m_SaveDataManager", save, "m_AdManager", ads, "m_leaderboard", leaderboard,
                "m_infinitePlay", infinitePlay,
                "m_EnableGameObject_Powered", new[] { nightSky }, "m_EnableComponent_Powered", new MonoBehaviour[] { stars },
                "m_EnableGameObject_Unpowered", new[] { daySky }, "m_EnableComponent_Unpowered", new MonoBehaviour[] { sun },
                "m_PowerLabel", dayNightLabel, "m_PlaysMenuSprite", pauseIcon, "m_OptionsMenuSprite", optionsIcon,
                "m_PauseSpriteHigh", pauseHigh, "m_PauseSpriteLow", pauseLow);
            // CardsScene discards this value. Callers that keep the chopper active can use it.
            return chopper;
        }

        /// <summary>A house ad: it counts down while shown, then opens its call-to-action page, whose close button completes it.</summary>
        static GameObject HouseAd(string name, string text, MultipleAdvertisingManager ads)
        {
            // The ad and its call-to-action page both start inactive and have no parent. The close
            // trigger and its "Close" label live under the page.
            GameObject ad = Obj(name, null, false);
            Label(name + "Label", ad, text);
            GameObject page = Obj(name + "Page", null, false);
            Label(name + "PageLabel", page, "Get it now!");
            UIEventTrigger close = Add<UIEventTrigger>(Obj(name + "Close", page));
            Add<UILabel>(close.gameObject, "mText", "Close");
            // The notification is given the ad manager, the ad's root, the page and the close
            // trigger, with a completion time of 5 seconds.
            AdvertisingCompletionNotification notification = Add<AdvertisingCompletionNotification>(ad,
                "m_AdvertClass", ads, "m_RootAdvertismentObject", ad, "m_pageRoot", page, "m_closeButton", close, "m_TimeTillCompletion", 5f);
            // The finish delegate is set in a second step because it targets the notification's
            // own OnFinishFunction, so the component must exist first.
            Set(notification, "m_onFinishFunction", new EventDelegate(notification, "OnFinishFunction"));
            return ad;
        }
    }
}
