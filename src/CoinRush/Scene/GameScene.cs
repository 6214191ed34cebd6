/*
 * The start: the game scene built in code, where the engine would load it from a scene file.
 * Load first starts what a loading scene holds (the SDK wrapper, the A/B test and the level-list
 * config), waits for the A/B answer (at most a second), then wakes the game's objects in the order
 * a scene loads them: sound, input, skins, cameras, the coin, then the managers. Prefabs and
 * assets live under an inactive "Prefabs" object, so only their copies run.
 */
using System.Collections;
using CoinRush.Components;
using CoinRush.Components.ABTest;
using CoinRush.Components.GameComponents;
using CoinRush.Components.UIComponents;
using CoinRush.Data;
using CoinRush.Skins;
using HyperCasual;
using HyperCasual.PsdkSupport;
using HyperCasual.RateUs;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Cinemachine;
using TMPro;

namespace CoinRush.Scene
{
    public static partial class GameScene
    {
        /// <summary>
        /// Prefab parents every segment template here. Load must create it before BuildLevels,
        /// because Child uses the parent's transform.
        /// </summary>
        static GameObject prefabs;

        public static void Load()
        {
            prefabs = Root("Prefabs");
            var levels = BuildLevels();

            // Root leaves both objects inactive, so their components' Awake runs only at
            // SetActive(true), after config, controller and test data are filled in.
            var psdk = Root("PSDK");
            psdk.AddComponent<PSDKWrapper>();
            var abTest = Root("ABTest");
            var config = abTest.AddComponent<LevelOptimizationConfig>();
            config.LevelsListDefault = levels.FunnelA;
            config.LevelsListOptimized = levels.FunnelB;
            var controller = abTest.AddComponent<ABTestController>();
            controller.abTestData = Asset<ABTestData>("ABData");
            controller.abTestData.test_key = LevelOptimizationConfig.AbTest.testKey;
            controller.abTestData.validResponses = new System.Collections.Generic.List<string>
                { LevelOptimizationConfig.AbTest.inactive, LevelOptimizationConfig.AbTest.active };
            psdk.SetActive(true);
            abTest.SetActive(true);

            // BuildGame's roots stay inactive until LoadGameWhenConfigured activates them.
            var game = BuildGame(levels);
            // The coroutine runs on the controller because abTest is already active; a coroutine
            // cannot start on an inactive object.
            controller.StartCoroutine(LoadGameWhenConfigured(game));
        }

        static IEnumerator LoadGameWhenConfigured(GameObject[] game)
        {
            var answered = false;
            // The handler is subscribed before ABTestInitialize, so an answer raised during that
            // call is still seen.
            System.Action<ABTestData, string> onAnswer = (data, group) => answered = true;
            AbTestService.OnRecievedConfiguration += onAnswer;
            ABTestController.instance.ABTestInitialize();
            // Real time is used, so Time.timeScale cannot stretch or freeze the wait. With no
            // answer, the roots wake one real second later; with an answer at 0.3 s, they wake
            // then.
            var until = Time.realtimeSinceStartup + 1f;
            yield return new WaitUntil(() => answered || Time.realtimeSinceStartup > until);
            // Unsubscribing after the wait keeps later answers from touching this finished
            // coroutine's flag.
            AbTestService.OnRecievedConfiguration -= onAnswer;
            foreach (var root in game)
            {
                // The array's order decides which roots wake first.
                root.SetActive(true);
            }
        }

        static GameObject[] BuildGame(Levels levels)
        {
            var sound = BuildSound();

            var input = Root("Input");
            input.AddComponent<InputListener>();
            input.AddComponent<Joystick>();
            var gameState = Root("GameStateManager");
            gameState.AddComponent<GameStateManager>();

            var skins = Root("Skins");
            skins.AddComponent<SkinsState>().skinsData = levels.Skins;

            var cameras = Root("Cameras");
            var mainCamera = Child("Main Camera", cameras, new Vector3(0, 6, -10));
            // The "MainCamera" tag is what makes this camera Camera.main.
            mainCamera.tag = "MainCamera";
            mainCamera.AddComponent<Camera>();
            mainCamera.AddComponent<TransformReset>().Caching = TransformReset.CachingType.SaveOnAwake;
            // Only the near and far cameras get a CameraController. The enter and tunnel cameras
            // go to LevelFinishManager instead.
            var near = VirtualCamera("Near Camera", cameras, new Vector3(0, 4, -7), true);
            var far = VirtualCamera("Far Camera", cameras, new Vector3(0, 8, -12), true);
            var enter = VirtualCamera("Enter Camera", cameras, new Vector3(0, 3, -5), false);
            var tunnel = VirtualCamera("Tunnel Camera", cameras, new Vector3(0, 2, -4), false);

            var coin = BuildCoin(levels);

            var noInternet = Root("NoInternet");
            // The panel is a child that starts inactive, while the HUD sits on the root.
            // Activating that root runs Awake, which sets Instance and subscribes Hide before Show
            // can be called.
            var noInternetHud = noInternet.AddComponent<NoInternetHUD>();
            noInternetHud.Panel = Child("NoInternetPanel", noInternet);
            Label(noInternetHud.Panel, "Message", "No internet connection");
            // The close button calls Hide directly, the same method that CloseNoInternetHUD
            // reaches.
            Button(noInternetHud.Panel, "NoInternetClose", noInternetHud.Hide);
            noInternetHud.Panel.SetActive(false);

            var manager = Root("GameManager");
            var run = manager.AddComponent<RunManager>();
            var ui = manager.AddComponent<LevelInterfaceManager>();
            BuildScreens(ui, manager.AddComponent<RateUsService>(), levels);
            var layout = manager.AddComponent<LevelLayoutManager>();
            layout.CommonSegments = levels.Common;
            layout.SchemeMap = levels.Schemes;
            layout.TestSegments = new System.Collections.Generic.List<GameObject>();
            layout.TestPackage = levels.TestPackage;
            layout.TestIndexes = new System.Collections.Generic.List<int>();
            // LevelFunnelManager starts on FunnelA, the list LevelOptimizationConfig also holds as
            // its default.
            manager.AddComponent<LevelFunnelManager>().LevelList = levels.FunnelA;
            var cameraManager = manager.AddComponent<LevelCamaraManager>();
            cameraManager.MainCamera = mainCamera;
            // The same list object goes to the camera manager and to BuildDebug.
            cameraManager.Targets = new System.Collections.Generic.List<GameObject> { near, far };
            var finish = manager.AddComponent<LevelFinishManager>();
            finish.EnterCamera = enter;
            finish.TunnelCamera = tunnel;
            manager.AddComponent<NativeCampaignManager>();
            manager.AddComponent<CollisionManager>();
            manager.GetComponent<RateUsService>().rateUsData = levels.RateUs;
            BuildDebug(manager.AddComponent<LevelDebugManager>(), cameraManager.Targets);
            for (var i = 0; i < 2; i++)
            {
                // The two clouds sit at x -10 and x 10, 15 up and 40 ahead.
                var cloud = Child("Cloud" + i, manager, new Vector3(i * 20 - 10, 15, 40));
                cloud.AddComponent<RandomizeTransformData>().PositionRange = new Vector3(3, 2, 10);
            }

            // As the game would once it is set up: the SDK hears the app is ready, and the start
            // menu's native campaign is tried whenever that menu opens.
            run.GameInitialized += (sender, args) =>
            {
                PSDKWrapper.AppIsReady = true;
                PSDKWrapper.Instance.TellPsdkAppIsReady();
            };
            run.RunInitialized += (sender, args) =>
            {
                if (ui.StartRunMenu.activeSelf)
                {
                    // includeInactive is true, so the element is found even while its own object
                    // is inactive.
                    ui.StartRunMenu.GetComponentInChildren<NativeCampaignElement>(true).Activate();
                }
            };

            // noInternet comes before manager, so NoInternetHUD.Instance is set before any manager
            // wakes.
            return new[] { sound, input, gameState, skins, cameras, coin, noInternet, manager };
        }

        static GameObject BuildSound()
        {
            var root = Root("SoundManager");
            var manager = root.AddComponent<SoundManager>();
            // There are four separate AudioSources, so music and each sound-effect channel are
            // separate.
            manager.musicSource = Child("Music", root).AddComponent<AudioSource>();
            manager.sfxSource = Child("Sfx", root).AddComponent<AudioSource>();
            manager.additionalSfxSource = Child("AdditionalSfx", root).AddComponent<AudioSource>();
            manager.overlappingSfxSource = Child("OverlappingSfx", root).AddComponent<AudioSource>();
            manager.soundsList = Asset<SoundEffectsList>("Sounds");
            manager.soundsList.soundsList = new System.Collections.Generic.List<SoundFile>();
            foreach (var name in new[] { "CoinRoll", "NextLevel", "StartLand", "CoinTurn1", "HitObstacle1",
                "HitObstacle2", "HitObstacle3", "FallGround", "LevelFinished", "Land1", "Land2", "Jump",
                "Confetti", "Tunnel", "EnterRegister" })
            {
                // Each sound gets a one-second mono clip of 44100 samples at 44100 Hz, created
                // without streaming.
                manager.soundsList.soundsList.Add(new SoundFile
                    { soundName = name, audioClip = AudioClip.Create(name, 44100, 1, 44100, false) });
            }
            return root;
        }

        static GameObject BuildCoin(Levels levels)
        {
            var root = Root("Coin");
            root.tag = "Player";
            root.transform.position = levels.Common.CoinStartPosition;
            var body = root.AddComponent<Rigidbody>();
            // HitObstacle's knock-back is DeathVel as a force for one step: at this mass 4 m/s
            // toward what was hit, so the dead coin stays near it. The enemy coins and the rolling
            // shape (GameLevels) weigh the same.
            body.mass = 10;
            // The collider is 1 tall and centred on the root, so the start y of 0.5 puts its
            // bottom on the floor top.
            root.AddComponent<BoxCollider>().size = new Vector3(0.3f, 1, 1);
            var coin = root.AddComponent<Coin>();
            coin.Body = body;
            coin.MaxAngle = 45;
            coin.AngleLerp = 10;
            // This material's alpha is 0.2.
            coin.FadedObstacleMaterial = Mat("Faded", new Color(1, 1, 1, 0.2f));
            coin.body = Child("Body", root).transform;
            coin.graphics = Child("Graphics", coin.body.gameObject).transform;
            coin.MaterialAndMeshHolder = Child("Model", coin.graphics.gameObject);
            coin.MaterialAndMeshHolder.AddComponent<MeshFilter>();
            coin.MaterialAndMeshHolder.AddComponent<MeshRenderer>();
            var face = Child("Face", coin.graphics.gameObject).AddComponent<MeshRenderer>();
            coin.FollowTarget = Child("FollowTarget", root).transform;
            coin.VisibilityMarker = Child("VisibilityMarker", root, new Vector3(0, 0.3f, 0)).transform;
            coin.TrailRenderer = Child("Trail", root);
            // The FallDetector thresholds are 0.5 seconds with no ground and 1 second for a fall.
            root.AddComponent<FallDetector>().TimeWithNoGroundMax = 0.5f;
            root.GetComponent<FallDetector>().FallTimeMax = 1f;
            var coinFace = root.AddComponent<CoinFace>();
            coinFace.HappyMaterial = Mat("Happy", Color.yellow);
            coinFace.StressedMaterial = Mat("Stressed", Color.red);
            coinFace.ChangeTarget = face;
            root.AddComponent<CoinParticles>().HitParticles = Child("HitParticles", root);
            root.AddComponent<ColliderTriggerReporter3D>();
            return root;
        }

        static GameObject VirtualCamera(string name, GameObject parent, Vector3 position, bool controlled)
        {
            // The camera object is placed at the given local offset under Cameras. TransformReset
            // with SaveOnAwake is added to it.
            var target = Child(name, parent, position);
            var camera = target.AddComponent<CinemachineVirtualCamera>();
            camera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
            target.AddComponent<TransformReset>().Caching = TransformReset.CachingType.SaveOnAwake;
            if (controlled)
            {
                target.AddComponent<CameraController>().cinemachineVirtualCamera = camera;
            }
            return target;
        }

        // Building blocks: a scene root that wakes only when Load activates it, a child, an asset,
        // a material, a labelled button and texts.
        static GameObject Root(string name)
        {
            // The root starts inactive, so nothing on it wakes until something activates it.
            var root = new GameObject(name);
            root.SetActive(false);
            return root;
        }

        static GameObject Child(string name, GameObject parent, Vector3 position = default)
        {
            var child = new GameObject(name);
            // Passing false keeps local values, so the localPosition set next is measured from the
            // parent.
            child.transform.SetParent(parent.transform, false);
            child.transform.localPosition = position;
            return child;
        }

        static GameObject Prefab(string name)
        {
            return Child(name, prefabs);
        }

        static T Asset<T>(string name) where T : ScriptableObject
        {
            // The asset exists only in memory, with no file behind it.
            var asset = ScriptableObject.CreateInstance<T>();
            asset.name = name;
            return asset;
        }

        static Material Mat(string name, Color color)
        {
            // Every call makes a new Material with the "Standard" shader, so no two callers share
            // one.
            return new Material(Shader.Find("Standard")) { name = name, color = color };
        }

        static Button Button(GameObject parent, string name, UnityAction onClick = null)
        {
            // The button's object name is also its label text. The host's `click` command looks
            // buttons up by that name.
            var entity = Child(name, parent);
            entity.AddComponent<Image>();
            var button = entity.AddComponent<Button>();
            Label(entity, "Label", name);
            if (onClick != null)
            {
                button.onClick.AddListener(onClick);
            }
            return button;
        }

        static Text Label(GameObject parent, string name, string text = "")
        {
            var label = Child(name, parent).AddComponent<Text>();
            label.text = text;
            return label;
        }

        static TextMeshProUGUI Tmp(GameObject parent, string name, string text = "")
        {
            // This is the same as Label, but with a TextMeshPro text component.
            var label = Child(name, parent).AddComponent<TextMeshProUGUI>();
            label.text = text;
            return label;
        }
    }
}
