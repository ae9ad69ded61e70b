using System.Reflection;
using battle;
using battle.visualization;
using drataVio;
using drataVio.map;
using drataVio.sharedUI;
using drataVio.town;
using prefabs;
using prefabs.intro;
using prefabs.ui.hud;
using prefabs.ui.overlay.animated;
using scene;
using scene.audio;
using town.citizens;
using town.environment;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace example
{
    // The start scene (the App object) and the "Game" scene, built as the editor's scenes hold them: only the
    // objects and fields that the scripts' Awake, Start and the game start use. Used by Program and the tests.
    public static class Scenes
    {
        // Builds the App object and registers the "Game" scene that its SceneController loads.
        public static App BuildApp()
        {
            Host.RegisterScene(SceneController.GAME_SCENE, BuildGame);
            var root = new GameObject("App");
            root.SetActive(false);
            var app = root.AddComponent<App>();
            app.request = root.AddComponent<Request>();
            root.AddComponent<Logging>();
            var network = root.AddComponent<NetworkStatus>();
            network.slowConnection = Child(root, "SlowConnection", false);
            network.noConnection = Child(root, "NoConnection", false);
            var sound = root.AddComponent<SoundController>();
            // The sources are found by name: the names of Sound, AmbientSound and MusicTrack.
            sound.soundSources = new[]
            {
                Add<AudioSource>(root, "button"), Add<AudioSource>(root, "windowOpen"), Add<AudioSource>(root, "windowClose"),
                Add<AudioSource>(root, "coinsSpent"), Add<AudioSource>(root, "newMessage")
            };
            sound.ambientSources = new[] { Add<AudioSource>(root, "ambientDefault") };
            sound.musicSources = new[] { Add<AudioSource>(root, "musicDefault") };
            sound.soundSource = sound.soundSources[0];
            sound.ambientSource = sound.ambientSources[0];
            sound.musicSource = sound.musicSources[0];
            sound.master = new AudioMixer();
            app.baseCamera = root.AddComponent<Camera>();
            app.baseAudioListener = root.AddComponent<AudioListener>();

            app.sceneController = root.AddComponent<SceneController>();
            var loading = Add<LoadingScreen>(root, "LoadingScreen");
            loading.txtProgress = Add<Text>(loading.gameObject, "Progress");
            loading.loadingImage = Add<Image>(loading.gameObject, "Bar");
            app.sceneController.loadingScreen = loading;

            app.baseUI = Child(root, "UI", true);
            app.dialog = Add<Dialog>(app.baseUI, "Dialog", false);
            app.dialog.titleText = Add<Text>(app.dialog.gameObject, "Title");
            app.dialog.text = Add<Text>(app.dialog.gameObject, "Text");
            app.dialog.okButton = Add<Button>(app.dialog.gameObject, "Ok");
            app.dialog.yesButton = Add<Button>(app.dialog.gameObject, "Yes");
            app.dialog.noButton = Add<Button>(app.dialog.gameObject, "No");
            app.dialog.closeButton = Add<Button>(app.dialog.gameObject, "Close");
            app.feedback = Add<FeedbackController>(app.baseUI, "Feedback");
            var panel = Add<Button>(app.feedback.gameObject, "Panel", false);
            panel.onClick.AddListener(app.feedback.Next);
            app.feedback.panel = panel.gameObject;
            app.feedback.text = Add<Text>(panel.gameObject, "Text");
            app.updateWarning = Add<UpdateWarning>(app.baseUI, "UpdateWarning", false);
            app.userBlocked = Add<UserBlocked>(app.baseUI, "UserBlocked", false);
            // A prefab is kept under an inactive parent.
            app.reviewPopupPrefab = Add<ReviewPopup>(Child(root, "Prefabs", false), "ReviewPopup");
            Add<Button>(app.reviewPopupPrefab.gameObject, "Rate").onClick.AddListener(app.reviewPopupPrefab.OnRateClick);
            Add<Button>(app.reviewPopupPrefab.gameObject, "Later").onClick.AddListener(app.reviewPopupPrefab.OnLaterClick);

            root.SetActive(true);
            return app;
        }

        // The game scene: GameController with the views, controllers and HUD parts its fields name.
        public static void BuildGame()
        {
            var root = new GameObject("Game");
            root.SetActive(false);
            var game = root.AddComponent<GameController>();
            game.gameStart = root.AddComponent<GameStartController>();

            game.town = Add<TownController>(root, "Town");
            game.town.cameraController = Add<TownCameraController>(game.town.gameObject, "Camera");
            game.town.cameraController.gameObject.AddComponent<Camera>();
            game.town.environment = Add<EnvironmentController>(game.town.gameObject, "Environment");
            var citizens = Add<CitizenSystemController>(game.town.environment.gameObject, "Citizens");
            citizens.citizenContainer = Child(citizens.gameObject, "Container", true).transform;
            citizens.buildingSpawnPoints = citizens.sideBuildingSpawnPoints = citizens.otherSpawnPoints = new CitizenSpawnPoint[0];
            citizens.buildingDespawners = citizens.sideBuildingDespawners = citizens.otherDespawners = new CitizenDespawner[0];
            citizens.tgfc = Add<TrainingGroundFighterController>(citizens.gameObject, "TrainingGround", false);
            var ships = Add<PortShipSystem>(game.town.environment.gameObject, "PortShips", false);
            Set(ships, "_ships", new Portship[0]);
            Set(game.town.environment, "_citizenSystem", citizens);
            Set(game.town.environment, "_portShipSystem", ships);
            Set(game.town.environment, "sideBuildings", new SideBuilding[0]);
            Set(game.town.environment, "sideBuildingMeshCombiner", Add<MeshCombiner>(game.town.environment.gameObject, "SideBuildings"));
            Set(game.town.environment, "townDecorations", new ATownDecoration[0]);
            game.map = Add<MapController>(root, "Map", false);
            game.map.cameraController = Add<TownCameraController>(game.map.gameObject, "Camera");
            game.map.cameraController.gameObject.AddComponent<Camera>();
            game.views = new AView[] { game.town, game.map };
            game.intro = Add<IntroController>(root, "Intro", false);
            game.battle = Add<BattleController>(root, "Battle");
            game.battle.battles = new ABattleController[0];

            game.specialEvents = Add<SpecialEventsController>(root, "SpecialEvents");
            game.specialEvents.easter = Add<EasterHandler>(game.specialEvents.gameObject, "Easter");
            game.specialEvents.easter.entry = Child(game.specialEvents.easter.gameObject, "Entry", false);
            game.specialEvents.xmas = Add<XmasHandler>(game.specialEvents.gameObject, "Xmas");
            game.specialEvents.xmas.entry = Child(game.specialEvents.xmas.gameObject, "Entry", false);
            game.specialEvents.halloween = Add<HalloweenHandler>(game.specialEvents.gameObject, "Halloween");
            game.specialEvents.halloween.entry = Child(game.specialEvents.halloween.gameObject, "Entry", false);
            game.specialEvents.advent = Add<AdventHandler>(game.specialEvents.gameObject, "Advent");
            game.specialEvents.advent.entry = Child(game.specialEvents.advent.gameObject, "Entry", false);

            var ui = Child(root, "UI", true);
            game.groupWarCountdown = Add<HudGroupWarCountdown>(ui, "GroupWarCountdown", false);
            game.groupWarStandings = Add<HudGroupWarStandings>(ui, "GroupWarStandings", false);
            game.animatedOverlay = Add<AnimatedOverlayController>(ui, "AnimatedOverlay", false);
            game.animatedOverlay.text = Add<Text>(game.animatedOverlay.gameObject, "Text");
            game.switcher = Add<Switcher>(ui, "Switcher");
            game.switcher.toggle = Child(game.switcher.gameObject, "Toggle", true);
            var window = Add<Window>(ui, "Window");
            window.pages = new Page[0];
            var fullscreen = Add<Fullscreen>(ui, "Fullscreen");
            fullscreen.content = Child(fullscreen.gameObject, "Content", true);
            fullscreen.windows = new FullscreenWindow[] { Prefab<VerifyEmail>(), Prefab<NameOrLogin>(), Prefab<EnterPin>() };

            root.SetActive(true);
        }

        // A Fullscreen window prefab: an inactive root object.
        private static T Prefab<T>() where T : Component
        {
            var go = new GameObject(typeof(T).Name, typeof(RectTransform));
            go.SetActive(false);
            return go.AddComponent<T>();
        }

        private static GameObject Child(GameObject parent, string name, bool active)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent.transform, false);
            go.SetActive(active);
            return go;
        }

        private static T Add<T>(GameObject parent, string name, bool active = true) where T : Component
        {
            return Child(parent, name, active).AddComponent<T>();
        }

        // Fills a private serialized field, as the scene file does.
        private static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}
