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
            GenericUIManager genericUI = Add<GenericUIManager>(ui, "m_menuRoots", new[]
                {
                    Make<GenericUIManager.MenuRoot>("root", roots[0]), Make<GenericUIManager.MenuRoot>("root", roots[1]),
                    Make<GenericUIManager.MenuRoot>("root", roots[2]), Make<GenericUIManager.MenuRoot>("root", roots[3]),
                },
                "m_pauseMenuMultiUI", pauseMultiUI, "m_postProcessingManager", Add<PostProcessingManager>(Obj("PostProcessing")),
                "m_cheatMenu", Add<CheatMenu>(cheats), "m_cancelConfirmRoot", dialog, "m_cancelConfirmLabel", dialogLabel);
            Button("CancelButton", dialog, "Cancel", genericUI, "CancelPressed");
            Button("ConfirmButton", dialog, "Confirm", genericUI, "ConfirmPressed");

            // Sounds.
            GameObject soundObject = Obj("SoundManager");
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
            Add<SolarSystemManager>(Obj("SolarSystemManager"), "m_solarSystems", new[] { Add<SolarSystem>(system, "m_visibleEdgeRadius", 100f) },
                "m_currentSolarSystemIndex", 0);
            GameObject startGate = Gate("StartGate"), midGate = Gate("MidGate"), endGate = Gate("EndGate");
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
            cameraObject.tag = "MainCamera";
            cameraObject.transform.position = new Vector3(0f, 0f, -10f);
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
