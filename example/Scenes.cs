/*
 * Builds in code the two object trees that the game's scripts expect from its scenes. BuildApp
 * makes the App root with its request, network, sound, loading and dialog parts, and registers
 * BuildGame under the Game scene name. BuildGame makes the town, map, battle, event and HUD
 * objects and the fullscreen windows. Both builders work under a deactivated root and activate it
 * only after every field and button listener is set. The private helpers make named children
 * (Child, Add), inactive root-level window prefabs (Prefab), and fill private fields by reflection
 * (Set); the window builders combine them.
 */
using System.Linq;
using System.Reflection;
using battle;
using battle.visualization;
using drataVio;
using drataVio.map;
using drataVio.sharedUI;
using drataVio.town;
using prefabs;
using prefabs.battleReports;
using prefabs.intro;
using prefabs.profile;
using prefabs.settings;
using prefabs.shop;
using prefabs.shop.item;
using prefabs.shop.page;
using prefabs.ui;
using prefabs.ui.hud;
using prefabs.ui.overlay.animated;
using scene;
using scene.audio;
using scene.ui;
using town.citizens;
using town.environment;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace example
{
    // The start scene (the App object) and the "Game" scene, built as the editor's scenes hold them: only the
    // objects and fields that the scripts use, with the windows and parts that the game opens and the buttons
    // wired as the editor would. Used by Program and the tests.
    public static class Scenes
    {
        // Builds the App object and registers the "Game" scene that its SceneController loads.
        public static App BuildApp()
        {
            // The Game builder is registered under SceneController.GAME_SCENE before any App
            // component exists, so it is already known when the App's components wake.
            Host.RegisterScene(SceneController.GAME_SCENE, BuildGame);
            var root = new GameObject("App");
            // The root stays inactive while it is wired; in Unity, Awake and OnEnable run only on
            // active objects, so no component runs with unset fields.
            root.SetActive(false);
            var app = root.AddComponent<App>();
            app.request = root.AddComponent<Request>();
            root.AddComponent<Logging>();
            var network = root.AddComponent<NetworkStatus>();
            // Both connection warnings start inactive.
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
            // The single current sources are the first entry of each array: "button",
            // "ambientDefault" and "musicDefault".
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

            // The UI parent is active, but the dialog, update warning and blocked notice under it
            // start inactive.
            app.baseUI = Child(root, "UI", true);
            app.dialog = Add<Dialog>(app.baseUI, "Dialog", false);
            app.dialog.titleText = Add<Text>(app.dialog.gameObject, "Title");
            app.dialog.text = Add<Text>(app.dialog.gameObject, "Text");
            app.dialog.okButton = Add<Button>(app.dialog.gameObject, "Ok");
            app.dialog.yesButton = Add<Button>(app.dialog.gameObject, "Yes");
            app.dialog.noButton = Add<Button>(app.dialog.gameObject, "No");
            app.dialog.closeButton = Add<Button>(app.dialog.gameObject, "Close");
            app.feedback = Add<FeedbackController>(app.baseUI, "Feedback");
            // The feedback panel is itself a Button, so a click anywhere on it calls Next; the
            // panel starts hidden.
            var panel = Add<Button>(app.feedback.gameObject, "Panel", false);
            panel.onClick.AddListener(app.feedback.Next);
            app.feedback.panel = panel.gameObject;
            app.feedback.text = Add<Text>(panel.gameObject, "Text");
            app.updateWarning = Add<UpdateWarning>(app.baseUI, "UpdateWarning", false);
            app.userBlocked = Add<UserBlocked>(app.baseUI, "UserBlocked", false);
            // A prefab is kept under an inactive parent.
            app.reviewPopupPrefab = Add<ReviewPopup>(Child(root, "Prefabs", false), "ReviewPopup");
            // The Rate and Later buttons are wired to the prefab's own handlers.
            Add<Button>(app.reviewPopupPrefab.gameObject, "Rate").onClick.AddListener(app.reviewPopupPrefab.OnRateClick);
            Add<Button>(app.reviewPopupPrefab.gameObject, "Later").onClick.AddListener(app.reviewPopupPrefab.OnLaterClick);

            // Activating the root last wakes every component at once, with all references already
            // set.
            root.SetActive(true);
            return app;
        }

        // The game scene: GameController with the views, controllers and HUD parts its fields name.
        public static void BuildGame()
        {
            // The same pattern as BuildApp: wire everything under an inactive root, then activate
            // it at the end.
            var root = new GameObject("Game");
            root.SetActive(false);
            var game = root.AddComponent<GameController>();
            game.gameStart = root.AddComponent<GameStartController>();

            // Town is built active and Map inactive.
            game.town = Add<TownController>(root, "Town");
            game.town.cameraController = Add<TownCameraController>(game.town.gameObject, "Camera");
            game.town.cameraController.gameObject.AddComponent<Camera>();
            game.town.environment = Add<EnvironmentController>(game.town.gameObject, "Environment");
            var citizens = Add<CitizenSystemController>(game.town.environment.gameObject, "Citizens");
            citizens.citizenContainer = Child(citizens.gameObject, "Container", true).transform;
            // The chained assignment makes all three spawn-point fields share one empty array
            // instance; the despawner fields below do the same.
            citizens.buildingSpawnPoints = citizens.sideBuildingSpawnPoints = citizens.otherSpawnPoints = new CitizenSpawnPoint[0];
            citizens.buildingDespawners = citizens.sideBuildingDespawners = citizens.otherDespawners = new CitizenDespawner[0];
            citizens.tgfc = Duel(citizens.gameObject);
            var ships = Add<PortShipSystem>(game.town.environment.gameObject, "PortShips", false);
            // Set writes private fields by name, so each string must match a field declared on the
            // target's type.
            Set(ships, "_ships", new Portship[0]);
            Set(game.town.environment, "_citizenSystem", citizens);
            Set(game.town.environment, "_portShipSystem", ships);
            Set(game.town.environment, "sideBuildings", new SideBuilding[0]);
            Set(game.town.environment, "sideBuildingMeshCombiner", Add<MeshCombiner>(game.town.environment.gameObject, "SideBuildings"));
            Set(game.town.environment, "townDecorations", new ATownDecoration[0]);
            game.map = Add<MapController>(root, "Map", false);
            game.map.cameraController = Add<TownCameraController>(game.map.gameObject, "Camera");
            game.map.cameraController.gameObject.AddComponent<Camera>();
            game.map.groupWarRegion = new CameraState(new Vector3(40f, 80f, -30f), Quaternion.Euler(60f, 0f, 0f), 45f, 1f);
            // The map's Back button pans to the last view; the HUD's Back button below jumps to it
            // instantly.
            Add<Button>(game.map.gameObject, "Back").onClick.AddListener(game.OnLastViewPanClick);
            // The views are listed in the order town, then map.
            game.views = new AView[] { game.town, game.map };
            game.intro = Add<IntroController>(root, "Intro", false);
            game.battle = Add<BattleController>(root, "Battle");
            game.battle.battles = new ABattleController[0];
            game.battleGuideArea = Add<BattleGuideArea>(root, "BattleGuide", false);
            game.battleGuideArea.leftPosition = Child(game.battleGuideArea.gameObject, "Left", true).transform;
            game.battleGuideArea.rightPosition = Child(game.battleGuideArea.gameObject, "Right", true).transform;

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
            // The head-up display: one layout per HUDView value, the offscreen unit renderers and the menu.
            var hud = ui.AddComponent<UiController>();
            // The order of this array must follow the HUDView values, because the Back button
            // below is placed by casting HUDView.START to an index.
            hud.hudViews = new[] { Child(ui, "HudStart", false), Child(ui, "HudPlay", false) };
            Add<Button>(hud.hudViews[(int)HUDView.START], "Back").onClick.AddListener(game.OnLastViewInstantClick);
            hud.renderUnitsRoot = Child(ui, "RenderUnits", false);
            // Each of the six unit types becomes an inactive RenderUnit named after its type and
            // holding it in unitType, with an inactive Glow child and one Renderer.
            hud.renderUnits = new[] { "trooper", "engineer", "support", "assault", "recon", "specops" }.Select(type =>
            {
                var unit = Add<RenderUnit>(hud.renderUnitsRoot, type, false);
                unit.unitType = type;
                unit.glow = Child(unit.gameObject, "Glow", false);
                unit.renderers = new[] { unit.gameObject.AddComponent<Renderer>() };
                return unit;
            }).ToArray();
            // The Menu button opens the settings window through Fullscreen.Show; the
            // SettingsPageController it names is built into fullscreen.windows below.
            Add<Button>(ui, "Menu").onClick.AddListener(() => Fullscreen.Show<SettingsPageController>());
            game.groupWarCountdown = Add<HudGroupWarCountdown>(ui, "GroupWarCountdown", false);
            game.groupWarStandings = Add<HudGroupWarStandings>(ui, "GroupWarStandings", false);
            game.animatedOverlay = Add<AnimatedOverlayController>(ui, "AnimatedOverlay", false);
            game.animatedOverlay.text = Add<Text>(game.animatedOverlay.gameObject, "Text");
            game.switcher = Add<Switcher>(ui, "Switcher");
            var toggleMap = Add<Button>(game.switcher.gameObject, "Toggle");
            toggleMap.onClick.AddListener(game.ToggleMap);
            game.switcher.toggle = toggleMap.gameObject;
            var window = Add<Window>(ui, "Window");
            window.pages = new Page[0];
            var fullscreen = Add<Fullscreen>(ui, "Fullscreen");
            fullscreen.content = Child(fullscreen.gameObject, "Content", true);
            // The outposts window is built apart from the array only so that its title can be set
            // first.
            var outposts = Prefab<OutpostsPageController>();
            outposts.title = Add<Text>(outposts.gameObject, "Title");
            // Every window comes from Prefab, so each is an inactive root-level object and not a
            // child of Game; activating Game at the end does not show any of them.
            fullscreen.windows = new FullscreenWindow[]
            {
                Prefab<VerifyEmail>(), Prefab<NameOrLogin>(), Prefab<EnterPin>(), Shop(), Prefab<ProfilePageController>(),
                Prefab<BattleReportsPageController>(), outposts, SettingsWindow()
            };

            root.SetActive(true);
        }

        // The training ground duel: fighters walk in from both sides along their way points.
        private static TrainingGroundFighterController Duel(GameObject parent)
        {
            // The duel object starts inactive.
            var duel = Add<TrainingGroundFighterController>(parent, "TrainingGround", false);
            // The fighter prefab sits under an inactive "Prefabs" child, so the template never
            // shows.
            var fighter = Add<TrainingGroundFighter>(Child(duel.gameObject, "Prefabs", false), "Viking");
            fighter.gameObject.AddComponent<Animator>();
            fighter.gameObject.AddComponent<NavMeshAgent>();
            Add<SkinnedMeshRenderer>(fighter.gameObject, "Body");
            // Each body slot gets two inactive variants whose names end in A and B, such as HeadA
            // and HeadB.
            GameObject[] Pieces(string slot) => new[] { Child(fighter.gameObject, slot + "A", false), Child(fighter.gameObject, slot + "B", false) };
            fighter.gameObject.AddComponent<FillFighterGenerator>().viking = new VikingGenerator.Character
            {
                heads = Pieces("Head"), torsos = Pieces("Torso"), legs = Pieces("Legs"), shoes = Pieces("Shoes"), varItems = Pieces("Item")
            };
            // Builds three active waypoints per side at x = side × (6 − 2i). The left side (x =
            // −1) gives −6, −4 and −2; the right side (x = 1) gives 6, 4 and 2, so both paths end
            // two units from the centre.
            Transform[] Path(string side, int x) => Enumerable.Range(0, 3).Select(i =>
            {
                var point = Child(duel.gameObject, side + i, true).transform;
                point.position = new Vector3(x * (6 - 2 * i), 0, 0);
                return point;
            }).ToArray();
            // The fighter prefab list has one entry, the Viking above.
            Set(duel, "_fighterPrefabs", new[] { fighter });
            Set(duel, "_fighterContainer", Child(duel.gameObject, "Fighters", true).transform);
            Set(duel, "_spawnPoint", Child(duel.gameObject, "Spawn", true).transform);
            Set(duel, "_waypointsLeft", Path("Left", -1));
            Set(duel, "_waypointsRight", Path("Right", 1));
            return duel;
        }

        // The shop window: its pages by key and the details pane of the selected tile.
        private static Shop Shop()
        {
            var shop = Prefab<Shop>();
            shop.actionLabel = Add<Text>(shop.gameObject, "ActionLabel");
            shop.actionIconLabel = Add<Text>(shop.gameObject, "ActionIconLabel");
            shop.description = Add<Text>(shop.gameObject, "Description");
            shop.actionIcon = Add<Image>(shop.gameObject, "ActionIcon");
            shop.actionButton = Add<Button>(shop.gameObject, "Action");
            shop.actionButton.onClick.AddListener(shop.OnActionClick);
            // Each page is named after its key and stores the same key in its private _key field,
            // in the order coins, boosts, skins.
            shop.pages = new[] { "coins", "boosts", "skins" }.Select(key =>
            {
                var page = Add<AShopPage>(shop.gameObject, key);
                Set(page, "_key", key);
                return page;
            }).ToArray();
            // The coins page gets the coin video tile; the boosts page, at index 1, gets both
            // boost tiles.
            VideoTile(Add<AdsCoin>(shop.pages[0].gameObject, "AdsCoin"), "amount");
            VideoTile(Add<AdsRankBoost>(shop.pages[1].gameObject, "AdsRankBoost"), "header", "duration");
            VideoTile(Add<AdsSalesBoost>(shop.pages[1].gameObject, "AdsSalesBoost"), "header", "duration");
            return shop;
        }

        // A tile that plays a video for its reward: its button and its texts.
        private static void VideoTile(Component tile, params string[] texts)
        {
            // Each name given is both the child object's name and the private field it fills, so a
            // name with no matching field declared on the tile's type makes Set fail.
            Set(tile, "button", Add<Button>(tile.gameObject, "Button"));
            foreach (string text in texts)
            {
                Set(tile, text, Add<Text>(tile.gameObject, text));
            }
        }

        // The settings window: the settings subpage with the on/off rows, the language picker and the buttons
        // to the other subpages, the audio subpage with the volume rows, and the device manager.
        private static SettingsPageController SettingsWindow()
        {
            var window = Prefab<SettingsPageController>();
            // The subpage navigation sits on the window's own root object, and its title is a
            // child of the window.
            var navigation = window.navigation = window.gameObject.AddComponent<FullscreenSubpageNavigation>();
            navigation.title = Add<Text>(window.gameObject, "Title");
            var settings = Add<SettingsPage>(window.gameObject, "Settings");
            foreach (string setting in new[] { "sound", "music", "ambience" })
            {
                // Each on/off row gets a Toggle button, On and Off images, and a
                // GenericToggleSetting that points back to the row; the button calls the row's
                // OnToggleClick.
                var row = Row<ToggleSetting>(settings, setting);
                row.toggle = Add<Button>(row.gameObject, "Toggle");
                row.on = Add<Image>(row.gameObject, "On");
                row.off = Add<Image>(row.gameObject, "Off");
                row.gameObject.AddComponent<GenericToggleSetting>().toggle = row;
                row.toggle.onClick.AddListener(row.OnToggleClick);
            }
            var language = Add<LanguageSetting>(settings.gameObject, "Language");
            language.label = Add<Text>(language.gameObject, "Label");
            language.hint = Add<Text>(language.gameObject, "Hint");
            language.languages = Add<Dropdown>(language.gameObject, "Languages");
            language.languages.onValueChanged.AddListener(language.OnValueChanged);

            // The audio and device subpages start inactive; only the settings subpage is active.
            var audio = Add<AudioPage>(window.gameObject, "Audio", false);
            Volume<SoundSetting>(audio, "sound");
            Volume<MusicSetting>(audio, "music");
            Volume<AmbienceSetting>(audio, "ambience");
            var devices = Add<DeviceManagerPage>(window.gameObject, "DeviceManager", false);
            devices.deviceScroller = DeviceList(devices.gameObject);
            // The subpages are listed in the order settings, audio, devices.
            navigation.subpages = new AFullscreenSubpage[] { settings, audio, devices };
            // The Audio button and the audio page's Back button switch through navigation.Show,
            // but the Devices button calls the device page's own OnToggleClick.
            Add<Button>(settings.gameObject, "AudioButton").onClick.AddListener(() => navigation.Show(audio));
            Add<Button>(settings.gameObject, "DevicesButton").onClick.AddListener(devices.OnToggleClick);
            Add<Button>(audio.gameObject, "Back").onClick.AddListener(() => navigation.Show(settings));
            return window;
        }

        // A settings row: its icon, and the label and hint of its setting.
        private static T Row<T>(Component page, string setting) where T : ASetting
        {
            // The setting name is used both as the child object's name and as settingName, so rows
            // with the same name can exist under different pages, as "sound" does on the settings
            // and audio pages.
            var row = Add<T>(page.gameObject, setting);
            row.settingName = setting;
            row.icon = Add<Image>(row.gameObject, "Icon");
            row.label = Add<Text>(row.gameObject, "Label");
            row.hint = Add<Text>(row.gameObject, "Hint");
            return row;
        }

        /// <summary>
        /// A volume row: the row component is always a RangeSetting, and T only picks the model
        /// component added beside it. The Up, Down and Mute buttons call the row's handlers;
        /// Display and Off show its state.
        /// </summary>
        private static void Volume<T>(Component page, string setting) where T : AAudioSetting
        {
            var row = Row<RangeSetting>(page, setting);
            row.up = Add<Button>(row.gameObject, "Up");
            row.down = Add<Button>(row.gameObject, "Down");
            row.toggle = Add<Button>(row.gameObject, "Mute");
            row.display = Add<Text>(row.gameObject, "Display");
            row.off = Add<Image>(row.gameObject, "Off");
            row.model = row.gameObject.AddComponent<T>();
            row.up.onClick.AddListener(row.OnButtonUpClick);
            row.down.onClick.AddListener(row.OnButtonDownClick);
            row.toggle.onClick.AddListener(row.OnToggleClick);
        }

        // The device list: a scroller 400 high over rows 80 high, its first row the template of the others.
        private static DeviceScroller DeviceList(GameObject parent)
        {
            var scrollRect = Add<ScrollRect>(parent, "Scroller");
            ((RectTransform)scrollRect.transform).sizeDelta = new Vector2(300, 400);
            // The cast to RectTransform works because Child always creates its object with a
            // RectTransform.
            scrollRect.content = (RectTransform)Child(scrollRect.gameObject, "Content", true).transform;
            // The single row is the template, with a Name and Model text, Edit and Delete buttons,
            // an inactive rename area and one icon per platform.
            var row = Add<DeviceEntry>(scrollRect.content.gameObject, "Row");
            ((RectTransform)row.transform).sizeDelta = new Vector2(300, 80);
            row.deviceName = Add<Text>(row.gameObject, "Name");
            row.description = Add<Text>(row.gameObject, "Model");
            Add<Button>(row.gameObject, "Edit").onClick.AddListener(row.OnEditDeviceNameClick);
            row.buttonDelete = Add<Button>(row.gameObject, "Delete");
            row.buttonDelete.onClick.AddListener(row.OnDeleteDeviceClick);
            row.editContainer = Child(row.gameObject, "EditName", false);
            row.newName = Add<InputField>(row.editContainer, "NewName");
            row.buttonRename = Add<Button>(row.editContainer, "Rename");
            row.buttonRename.onClick.AddListener(row.OnSubmitDeviceNameClick);
            Add<Button>(row.editContainer, "Cancel").onClick.AddListener(row.OnCancelRenameDeviceClick);
            row.editorIcon = Add<Image>(row.gameObject, "Editor");
            row.androidIcon = Add<Image>(row.gameObject, "Android");
            row.iosIcon = Add<Image>(row.gameObject, "iOS");
            row.winIcon = Add<Image>(row.gameObject, "Windows");
            row.macIcon = Add<Image>(row.gameObject, "Mac");
            row.webglIcon = Add<Image>(row.gameObject, "WebGL");
            // The DeviceScroller is added last, once the ScrollRect's content and its template row
            // exist.
            return scrollRect.gameObject.AddComponent<DeviceScroller>();
        }

        // A Fullscreen window prefab: an inactive root object.
        private static T Prefab<T>() where T : Component
        {
            // The object takes the component type's name, carries a RectTransform for UI layout,
            // has no parent, and starts inactive.
            var go = new GameObject(typeof(T).Name, typeof(RectTransform));
            go.SetActive(false);
            return go.AddComponent<T>();
        }

        private static GameObject Child(GameObject parent, string name, bool active)
        {
            var go = new GameObject(name, typeof(RectTransform));
            // With worldPositionStays false, the new object keeps its local position, rotation and
            // scale under the parent.
            go.transform.SetParent(parent.transform, false);
            // An active child under an inactive parent still stays hidden until that parent is
            // activated.
            go.SetActive(active);
            return go;
        }

        /// <summary>
        /// Makes a child with Child (active unless stated otherwise) and returns the component
        /// added to it.
        /// </summary>
        private static T Add<T>(GameObject parent, string name, bool active = true) where T : Component
        {
            return Child(parent, name, active).AddComponent<T>();
        }

        // Fills a private serialized field, as the scene file does.
        private static void Set(object target, string field, object value)
        {
            // The lookup finds only instance fields that are not public and are visible on the
            // runtime type; a private field declared only in a base class is not found. If
            // GetField returns null, SetValue throws a NullReferenceException.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}
