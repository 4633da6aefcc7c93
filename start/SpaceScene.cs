// The `space` scene: the larger game's parts. The main game controller, the UI hub (menu roots, the
// pause menu, the cancel/confirm dialog, the cheat menu), a solar system with the racing gates'
// pool and the racing controller, the radar, experience and level data, the reward screen, the
// advisor, the ship transition, sounds, the executives with their HUD, the ship, the scrolling
// background and a self-despawning particle.
using UnityEngine;
using static Start.SceneBuilder;

namespace Start
{
    public static class SpaceScene
    {
        public static void Build()
        {
            GameObject mainObject = Obj("MainGameController");
            Add<NBInput>(mainObject);
            Add<MainGameController>(mainObject);

            // The UI hub and its menus.
            GameObject ui = Obj("GenericUIManager");
            // Four menu roots. m_menuRoots below lists them in index order, and objects are hung
            // on them by index: the advisor and HUD on 0, the pause menu on 1, and the dialog,
            // cheat menu, race transition and reward screen on 3. Root 2 gets nothing in this
            // scene.
            GameObject[] roots = new GameObject[4];
            for (int i = 0; i < roots.Length; i++)
            {
                roots[i] = Obj("MenuRoot" + i, ui);
            }
            GameObject pauseMenu = Obj("PauseMenu", roots[1], false);
            Label("PauseTitle", pauseMenu, "Paused");
            MultiUI pauseMultiUI = Add<MultiUI>(pauseMenu);
            GameObject dialog = Obj("CancelConfirmDialog", roots[3], false);
            UILabel dialogLabel = Label("CancelConfirmLabel", dialog, "");
            GameObject cheats = Obj("CheatMenu", roots[3], false);
            Label("CheatMenuLabel", cheats, "Cheats");
            // Add, Make and Set take their values as name and value pairs after the target.
            // GenericUIManager is added after the pause menu, dialog and label it points at.
            GenericUIManager genericUI = Add<GenericUIManager>(ui, "m_menuRoots", new[]
                {
                    Make<GenericUIManager.MenuRoot>("root", roots[0]), Make<GenericUIManager.MenuRoot>("root", roots[1]),
                    Make<GenericUIManager.MenuRoot>("root", roots[2]), Make<GenericUIManager.MenuRoot>("root", roots[3]),
                },
                "m_pauseMenuMultiUI", pauseMultiUI, "m_postProcessingManager", Add<PostProcessingManager>(Obj("PostProcessing")),
                "m_cheatMenu", Add<CheatMenu>(cheats), "m_cancelConfirmRoot", dialog, "m_cancelConfirmLabel", dialogLabel);
            // These buttons target genericUI, so they have to follow its Add.
            Button("CancelButton", dialog, "Cancel", genericUI, "CancelPressed");
            Button("ConfirmButton", dialog, "Confirm", genericUI, "ConfirmPressed");
            SettingsMenu(pauseMenu);

            // Sounds.
            GameObject soundObject = Obj("SoundManager");
            // One clip serves twice: as the sound manager's "Gate" entry and as the racing
            // controller's m_passingGateSoundEffect.
            AudioClip gateSound = new AudioClip("gate_pass");
            Add<SoundManager>(soundObject, "m_audioSource", Add<AudioSource>(soundObject, "playOnAwake", false),
                "m_audioList", new[] { (AudioData)Make<AudioData>("name", "Gate", "audioClip", gateSound) });

            // The game's data and managers.
            float[] radar = new float[17];
            radar[16] = 1f;
            Add<RadarManager>(Obj("RadarManager"), "m_radarUpgrades", radar);
            Add<ExperienceManager>(Obj("ExperienceManager"), "m_currentLevel", 1);
            Add<LevelDataFile>(Obj("LevelDataFile"), "m_levelData", new[]
            {
                Make<LevelDataFile.LevelData>("enemyAwardAddedMultiplier", 1f), Make<LevelDataFile.LevelData>("enemyAwardAddedMultiplier", 1.5f),
            });
            GameObject advisor = Obj("Advisor", roots[0]);
            Add<Advisor>(advisor, "m_dialogLabel", Label("AdvisorLabel", advisor, "", false));
            Add<AdvisorDataFile>(Obj("AdvisorDataFile"), "m_tutorialLocs", new[] { "_TUTORIAL_COLLECT_EXECUTIVE", "_TUTORIAL_RACING" });
            GameObject transition = Obj("RacingCompleteTransition", roots[3], false);
            Label("TransitionLabel", transition, "Race complete!");
            Add<ShipTransitionManager>(Obj("ShipTransitionManager"), "m_transitionRoots", new[] { transition });

            GameObject reward = Obj("RewardScreen", roots[3], false);
            Add<RewardScreenUIManager>(Obj("RewardScreenUIManager"), "m_root", reward, "m_titleLabel", Label("RewardTitle", reward, ""),
                "m_statLabels", new[] { Label("RewardStat1", reward, ""), Label("RewardStat2", reward, "") },
                "m_moolahLabel", Label("RewardMoolah", reward, ""), "m_bonusMoolahLabel", Label("RewardBonus", reward, ""),
                "m_experienceLabel", Label("RewardExperience", reward, ""));

            GameObject hud = Obj("ManagerHUD", roots[0]);
            Add<ManagerHUD>(hud, "m_foodLabel", Label("FoodStockLabel", hud, ""), "m_drinkLabel", Label("DrinkStockLabel", hud, ""),
                "m_entertainmentLabel", Label("EntertainmentStockLabel", hud, ""));
            Executives(Obj("ExecutiveManager"));

            // The solar system, the gates' pool and the race.
            GameObject system = Obj("SolarSystem");
            // The one SolarSystem is the array's only entry, so index 0 is the only one in range
            // for m_currentSolarSystemIndex.
            Add<SolarSystemManager>(Obj("SolarSystemManager"), "m_solarSystems", new[] { Add<SolarSystem>(system, "m_visibleEdgeRadius", 100f) },
                "m_currentSolarSystemIndex", 0);
            // The three gate prefabs are each used twice, as pool prefabs and as the racing
            // controller's prefabs, so both refer to the same three objects.
            GameObject startGate = Gate("StartGate"), midGate = Gate("MidGate"), endGate = Gate("EndGate");
            // The pool preloads one start gate, six middle gates and one end gate; six equals
            // m_maxNodesNumber below.
            Add<ObjectPoolManager>(Obj("ObjectPoolManager"), "m_pools", new[]
            {
                Make<ObjectPoolManager.Pool>("prefab", startGate, "preloadCount", 1),
                Make<ObjectPoolManager.Pool>("prefab", midGate, "preloadCount", 6),
                Make<ObjectPoolManager.Pool>("prefab", endGate, "preloadCount", 1),
            });
            GameObject racing = Obj("RacingController");
            Add<RacingController>(racing, "m_startGatePrefab", startGate, "m_midGatePrefab", midGate, "m_endGatePrefab", endGate,
                "m_distanceBetweenGates", 20f, "m_degreeBetweenGates", 30f, "m_minNodesNumber", 4, "m_maxNodesNumber", 6,
                "m_startTime", 10f, "m_timeForEachGate", 3f, "m_rewardMoolahMultiplier", 10f, "m_passingGateSoundEffect", gateSound,
                "m_timeLebel", Label("RaceTimeLabel", racing, ""), "m_gameOverLoc", "_RACING_GAME_OVER", "m_gameCompleteLoc", "_RACING_COMPLETE");

            GameObject ship = Obj("Ship");
            ship.tag = "Player";
            Add<Collider2D>(ship);
            Add<SpriteRenderer>(ship, "sprite", new Sprite("ship"));

            // The scrolling background, scaled to the camera, and a particle that despawns itself.
            GameObject cameraObject = Obj("MainCamera");
            // Camera.main finds a camera by the MainCamera tag, so this tag makes it the scene's
            // main camera.
            cameraObject.tag = "MainCamera";
            // At z -10 the camera stands in front of objects at z 0, which a Unity camera faces
            // along +z.
            cameraObject.transform.position = new Vector3(0f, 0f, -10f);
            // orthographicSize is half the view's height: the view spans 10 units, from y -5 to y
            // 5 around the camera.
            Add<Camera>(cameraObject, "orthographicSize", 5f);
            Add<UbhManager>(Obj("UbhManager"), "_ScaleToFit", true);
            GameObject background = Obj("Background");
            background.AddComponent<Renderer>().sharedMaterial = new Material("starfield");
            Add<UbhBackground>(background, "_Speed", 0.1f);
            GameObject particle = Obj("Particle");
            particle.AddComponent<Renderer>().sharedMaterial = new Material("sparks");
            particle.AddComponent<ParticleSystem>();
            particle.AddComponent<UbhAutoDespawnParticle>();
        }

        /// <summary>
        /// The pause menu's settings screen with its button pool, panels, sliders and sub-UIs; the
        /// music, the larger game's save file and the mobile control schemes beside it.
        /// </summary>
        static void SettingsMenu(GameObject pauseMenu)
        {
            GameObject musicObject = Obj("MusicManager");
            Add<MusicManager>(musicObject, "m_audioSource", Add<AudioSource>(musicObject, "playOnAwake", false),
                "m_tracks", new[] { Make<MusicManager.MusicTrack>("eventType", MusicManager.EventType.UI_Generic, "clip", new AudioClip("menu_theme")) });
            Add<SaveDataManager>(Obj("SaveDataManager"));
            // One control setting per scheme, in this order, each with two keys: SWIPE gives
            // _CONTROL_SWIPE and _CONTROL_SWIPE_DESC.
            string[] schemes = { "JOYSTICK", "MERGED", "TOUCH_TO_MOVE", "MERGED_2", "SWIPE", "TILT" };
            Add<MobileControlsManager>(Obj("MobileControlsManager"), "m_controlTypeSettings",
                System.Array.ConvertAll(schemes, scheme => Make<MobileControlsManager.ControlTypeSetting>("name", "_CONTROL_" + scheme, "description", "_CONTROL_" + scheme + "_DESC")));

            GameObject menuObject = Obj("SettingsMenu", pauseMenu);
            Add<NBInput>(menuObject);
            // Added without values. Set fills them further down, once the buttons, the button
            // prefab, the sliders and the entries, which all take menu, exist.
            SettingsMenuUIManager menu = menuObject.AddComponent<SettingsMenuUIManager>();
            // Store and Save and Quit call the same methods as the Store and Quit entries below.
            Button("StoreButton", pauseMenu, "Store", menu, "OpenStoreUI");
            Button("CheatButton", pauseMenu, "Cheats", menu, "OpenCheatMenu");
            Button("QuitButton", pauseMenu, "Save and Quit", menu, "SaveAndQuit");

            GameObject buttonPrefab = Prefab("SettingsButton");
            Add<SettingsMenuButton>(buttonPrefab, "m_label", Add<UILabel>(buttonPrefab), "m_settingsMenu", menu);
            GameObject description = Obj("DescriptionRoot", menuObject, false);
            GameObject mobile = Obj("MobileControlRoot", menuObject, false);
            Button("MobileControlPrevious", mobile, "<", menu, "MobileControlPrevious");
            Button("MobileControlNext", mobile, ">", menu, "MobileControlNext");
            GameObject audio = Obj("AudioRoot", menuObject, false);
            GameObject stats = Obj("StatsRoot", menuObject, false);
            Label("StatsLabel", stats, "Stats");
            GameObject tutorials = Obj("TutorialRoot", menuObject, false);
            Label("TutorialLogLabel", tutorials, "Tutorials");

            // VibrationControls appears in both the root list and the controls sub-list, each time
            // calling ToggleVibration.
            Set(menu, "m_buttonPrefab", buttonPrefab, "m_buttonGrid", Add<UIGrid>(Obj("SettingsGrid", menuObject)),
                "m_descriptionRoot", description, "m_descriptionLabel", Label("DescriptionLabel", description, ""),
                "m_mobileControlRoot", mobile, "m_mobileControlName", Label("MobileControlName", mobile, ""),
                "m_mobileControlDescription", Label("MobileControlDescription", mobile, ""),
                "m_AudioRoot", audio, "m_AudioElements", new[] { Slider("Music", audio, SettingsMenuUIManager.AudioType.Music), Slider("SFX", audio, SettingsMenuUIManager.AudioType.SFX) },
                "m_vibrationTime", 0.5f, "m_vibrationScale", 0.8f, "m_statsRoot", stats, "m_tutorialRoot", tutorials,
                "m_xboxSwitchAccountButton", Button("XboxAccountButton", description, "Switch account", menu, "SwitchXBoxAccount").gameObject,
                "m_storeUIPrefab", SubUI("StoreUI", typeof(StoreUIManager)), "m_cloudSyncUIPrefab", SubUI("CloudSyncUI", typeof(CloudSyncUIManager)),
                "m_rootFunction", new[]
                {
                    Entry(menu, SettingsMenuUIManager.ESettingFunction.Store, "_SETTINGS_STORE", "OpenStoreUI"),
                    Entry(menu, SettingsMenuUIManager.ESettingFunction.SaveData, "_SETTINGS_SAVE_DATA", "OpenSaveDataSubMenu"),
                    Entry(menu, SettingsMenuUIManager.ESettingFunction.Controls, "_SETTINGS_CONTROLS", "OpenControlsSubMenu"),
                    Entry(menu, SettingsMenuUIManager.ESettingFunction.StatLog, "_SETTINGS_STATS", null),
                    Entry(menu, SettingsMenuUIManager.ESettingFunction.TutorialLog, "_SETTINGS_TUTORIALS", null),
                    Entry(menu, SettingsMenuUIManager.ESettingFunction.AudioSettings, "_SETTINGS_AUDIO", "AudioSettings"),
                    Entry(menu, SettingsMenuUIManager.ESettingFunction.Language, "_SETTINGS_LANGUAGE", "OpenLanguageSubMenu"),
                    Entry(menu, SettingsMenuUIManager.ESettingFunction.VibrationControls, "_SETTINGS_VIBRATION", "ToggleVibration"),
                    Entry(menu, SettingsMenuUIManager.ESettingFunction.Quit, "_SETTINGS_QUIT", "SaveAndQuit"),
                    Entry(menu, SettingsMenuUIManager.ESettingFunction.XboxAccount, "_SETTINGS_XBOX_ACCOUNT", "SwitchXBoxAccount"),
                },
                "m_saveDataSubFunction", new[]
                {
                    Entry(menu, SettingsMenuUIManager.ESettingFunction.ManualSave, "_SETTINGS_MANUAL_SAVE", "SaveData"),
                    Entry(menu, SettingsMenuUIManager.ESettingFunction.DeleteSaveData, "_SETTINGS_DELETE_SAVE_DATA", "DeleteData"),
                    Entry(menu, SettingsMenuUIManager.ESettingFunction.ClousSave, "_SETTINGS_CLOUD_SAVE", "CloudSave"),
                    Entry(menu, SettingsMenuUIManager.ESettingFunction.CloudLoad, "_SETTINGS_CLOUD_LOAD", "CloudLoad"),
                },
                "m_conrolSubFunction", new[]
                {
                    Entry(menu, SettingsMenuUIManager.ESettingFunction.MobileControls, "_SETTINGS_MOBILE_CONTROLS", null),
                    Entry(menu, SettingsMenuUIManager.ESettingFunction.VibrationControls, "_SETTINGS_VIBRATION", "ToggleVibration"),
                },
                "m_languageSubFunction", new[]
                {
                    Entry(menu, SettingsMenuUIManager.ESettingFunction.Language_Sub_En, "_LANGUAGE_EN", "SwitchToEnglish"),
                    Entry(menu, SettingsMenuUIManager.ESettingFunction.Language_Sub_Fr, "_LANGUAGE_FR", "SwitchToFrench"),
                    Entry(menu, SettingsMenuUIManager.ESettingFunction.Language_Sub_De, "_LANGUAGE_DE", "SwitchToGermany"),
                    Entry(menu, SettingsMenuUIManager.ESettingFunction.Language_Sub_Es, "_LANGUAGE_ES", "SwitchToSpanish"),
                    Entry(menu, SettingsMenuUIManager.ESettingFunction.Language_Sub_Jp, "_LANGUAGE_JP", "SwitchToJapanese"),
                    Entry(menu, SettingsMenuUIManager.ESettingFunction.Language_Sub_Cn, "_LANGUAGE_CN", "SwitchToChinese"),
                    Entry(menu, SettingsMenuUIManager.ESettingFunction.Language_Sub_Kr, "_LANGUAGE_KR", "SwitchToKorean"),
                });
        }

        /// <summary>A settings entry: its name key, the description key beside it, and the method a click calls.</summary>
        static object Entry(SettingsMenuUIManager menu, SettingsMenuUIManager.ESettingFunction function, string nameLoc, string method)
        {
            // The description key is the name key plus _DESC: _SETTINGS_AUDIO gives
            // _SETTINGS_AUDIO_DESC. A null method gives an empty click array rather than a
            // delegate without a method; the stats, tutorial log and mobile controls entries use
            // that.
            return Make<SettingsMenuUIManager.FunctionSettings>("function", function, "nameLoc", nameLoc, "descriptionLoc", nameLoc + "_DESC",
                "OnClickFunction", method == null ? new EventDelegate[0] : new[] { new EventDelegate(menu, method) });
        }

        /// <summary>
        /// An audio row: a label and a slider object, both under parent; the slider object carries
        /// a button and a UISlider, and the row records its audio type.
        /// </summary>
        static object Slider(string name, GameObject parent, SettingsMenuUIManager.AudioType type)
        {
            GameObject slider = Obj(name + "Slider", parent);
            Add<UIButton>(slider);
            // ToUpperInvariant keeps the key culture-free. Under a Turkish culture, ToUpper would
            // turn the i of Music into a dotted capital and miss _SETTINGS_MUSIC.
            return Make<SettingsMenuUIManager.AudioElements>("label", Label(name + "Label", parent, ""), "nameLocation", "_SETTINGS_" + name.ToUpperInvariant(),
                "volumeSlider", Add<UISlider>(slider), "audioType", type);
        }

        /// <summary>A sub-UI prefab (store or cloud sync) with its status label and a close button.</summary>
        static GameObject SubUI(string name, System.Type manager)
        {
            GameObject ui = Prefab(name);
            // manager has to be a MonoBehaviour type; for any other component type this cast
            // throws.
            MonoBehaviour component = (MonoBehaviour)ui.AddComponent(manager);
            // Only the store UI's label starts with text.
            UILabel label = Label(name + "Label", ui, name == "StoreUI" ? "Store" : "");
            // Only CloudSyncUIManager is handed the label, as m_statusLabel; the store manager
            // gets no field set here.
            if (component is CloudSyncUIManager)
            {
                Set(component, "m_statusLabel", label);
            }
            // The close button calls CloseUI on whichever manager was added, so both manager types
            // are reached through that one method name.
            Button(name + "CloseButton", ui, "Close", component, "CloseUI");
            return ui;
        }

        /// <summary>A racing gate prefab: two coloured renderers, its number, a trigger and its pool entry.</summary>
        static GameObject Gate(string name)
        {
            GameObject gate = Prefab(name);
            Renderer[] renderers = new Renderer[2];
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i] = Obj(name + "Post" + i, gate).AddComponent<Renderer>();
                renderers[i].sharedMaterial = new Material("gate");
            }
            TextMesh number = Obj(name + "Number", gate).AddComponent<TextMesh>();
            Add<Collider2D>(gate);
            Add<PooledObject>(gate);
            Add<RacingGate>(gate, "m_colorChangingComponent", renderers, "m_gateNumber", new[] { number },
                "m_passedGateColor", Color.green, "m_nextGateColor", Color.yellow, "m_otherGateColor", Color.gray);
            return gate;
        }

        /// <summary>The executive manager with twelve executives' settings.</summary>
        public static ExecutiveManager Executives(GameObject go)
        {
            // Twelve settings, typed ExecutiveOne + 0 to ExecutiveOne + 11. The enum values are
            // taken as consecutive from ExecutiveOne, and C# yields an unnamed value rather than
            // an error if the enum has fewer. All twelve share the same decays (5, 4, 3) and
            // boosts (+20, -10).
            object[] executives = new object[12];
            for (int i = 0; i < executives.Length; i++)
            {
                executives[i] = Make<ExecutiveManager.ExecutiveSettings>("type", BusinessmanManager.EBusinessmanType.ExecutiveOne + i,
                    "HungerNeedsDecay", 5f, "ThirstNeedsDecay", 4f, "HappynessNeedsDecay", 3f,
                    "MaxPositiveProductionBoost", 20f, "MaxNegativeProductionBoost", -10f);
            }
            return Add<ExecutiveManager>(go, "executives", executives, "m_timeBetweenStatDecay", 1f);
        }
    }
}
