/*
 * Exercises the view history kept by GameController. NextView pushes a state with a transition and
 * ViewBackInstant steps back. UpdateView puts a new state in the place of one of a given type, and
 * the switcher's toggle swaps the two bottom entries. Transitions finish only as frames run, so
 * tests call TestGame.RunUntil until the awaited view is active. Tests that open windows restore
 * the scene's Window and destroy their own in finally.
 */
using System.Collections.Generic;
using drataVio.map;
using drataVio.town;
using prefabs;
using prefabs.settings;
using scene;
using scene.transitions;
using UnityEngine;
using Xunit;

namespace tests
{
    // The view history of the running game; each test leaves the town on top, as the game starts.
    public class ViewNavigationTests
    {
        private static GameController Game()
        {
            TestGame.Start();
            return GameController.instance;
        }

        [Fact]
        public void PansToTheMapAndTheBackButtonReturnsToTheTown()
        {
            var game = Game();
            int restored = 0;

            // The callback counts restores, and exactly one is expected after going back.
            game.NextView(Transitions.PAN, new MapState.Default(), () => restored++);
            // The town leaves as soon as the pan begins, but the map becomes active only once the
            // pan has run.
            Assert.False(game.town.IsActive());
            TestGame.RunUntil(() => game.map.IsActive());
            // The default map state places the map camera at this position.
            Assert.Equal(new Vector3(0f, 100f, 0f), game.map.cameraController.transform.localPosition);

            // the map's back button pans back
            UiBuilder.Find<UnityEngine.UI.Button>(game.map.gameObject).onClick.Invoke();
            TestGame.RunUntil(() => game.town.IsActive());

            Assert.True(game.town.IsActive());
            Assert.False(game.map.IsActive());
            // Returning puts the town camera back at its default state position.
            Assert.Equal(TownCameraController.STATE_DEFAULT.position, game.town.cameraController.transform.localPosition);
            Assert.Equal(1, restored);
        }

        [Fact]
        public void TheBackKeyClosesTheFullscreenBeforeTheWindow()
        {
            Game();
            var window = UiBuilder.Instance<Window>();
            // A Window holding an inactive NoticePage is built for this test, and the scene's own
            // Window is restored afterwards.
            var testWindow = UiBuilder.Window(ScenePart.Inactive<NoticePage>("Notice"));
            try
            {
                Window.Show<NoticePage>();
                Fullscreen.Show<SettingsPageController>();

                // The first Escape closes only the fullscreen on top, leaving the window, and the
                // second closes the window. Each key gets one frame to be handled.
                Host.PressKey(KeyCode.Escape);
                TestGame.Frames(1);
                Assert.False(Fullscreen.IsVisible());
                Assert.True(Window.IsVisible());

                Host.PressKey(KeyCode.Escape);
                TestGame.Frames(1);
                Assert.False(Window.IsVisible());
            }
            finally
            {
                UiBuilder.Restore<Window>(window);
                Object.Destroy(testWindow.gameObject);
            }
        }

        [Fact]
        public void BackNeverPopsTheTwoBottomEntries()
        {
            var game = Game();
            var toggleMap = game.switcher.toggle.GetComponent<UnityEngine.UI.Button>();

            // Back at the bottom of the history leaves the town active.
            game.ViewBackInstant();
            Assert.True(game.town.IsActive());

            // The switcher's ToggleMap swaps the two bottom entries; back still stays on the map.
            toggleMap.onClick.Invoke();
            game.ViewBackInstant();
            Assert.True(game.map.IsActive());
            Assert.False(game.town.IsActive());

            toggleMap.onClick.Invoke();
            // A second toggle swaps the entries back and the town returns.
            Assert.True(game.town.IsActive());
        }

        // An update made during a pan takes the map's place when the pan ends; the map under the town keeps
        // it and takes it when the switcher brings the map up.
        [Fact]
        public void AnUpdatedStateTakesItsPlaceWhenItIsOnTop()
        {
            var game = Game();
            var toggleMap = game.switcher.toggle.GetComponent<UnityEngine.UI.Button>();
            var updated = new MapState.Default();
            bool entered = false;
            updated.SetEnterAction(() => entered = true);

            game.NextView(Transitions.PAN, new MapState.Default());
            game.UpdateView(updated, typeof(MapState.Default));
            // Waiting until the updated state's enter action runs shows that it, not the original,
            // took the map's place when the pan ended.
            TestGame.RunUntil(() => entered);
            game.ViewBackInstant();
            Assert.True(game.town.IsActive());

            toggleMap.onClick.Invoke();
            // The private _stateHistory field is read by name, so renaming it breaks this test.
            Assert.Same(updated, ScenePart.Get<Stack<IViewState>>(game, "_stateHistory").Peek());
            toggleMap.onClick.Invoke();
            Assert.True(game.town.IsActive());
        }

        [Fact]
        public void AStateOfTheTopStatesTypeReplacesIt()
        {
            var game = Game();

            game.NextView(Transitions.INSTANT, new MapState.Default());
            game.NextView(Transitions.INSTANT, new MapState.Default());
            // The second map state replaced the first instead of stacking, so a single back
            // reaches the town.
            game.ViewBackInstant();

            Assert.True(game.town.IsActive());
            Assert.False(game.map.IsActive());
        }
    }
}
