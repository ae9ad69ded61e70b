/*
 * Tests how battle views switch. A generic town battle is pushed through start and play on
 * GameController's view stack and then backed out of. A town battle switches between start, play
 * and defense. The training-ground duel, which the citizen system runs while the training grounds
 * are at level 3, is checked over two rounds. The tests set fields directly or with Set, advance
 * frames with TestGame and check which objects are active. The duel test changes the building
 * level and shortens its timers, then sets them back in a finally block.
 */
using System.Linq;
using battle;
using battle.defense;
using battle.play;
using battle.start;
using battle.visualization;
using drataVio.core.actions;
using drataVio.models;
using drataVio.town;
using scene;
using scene.transitions;
using scene.ui;
using town.citizens;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static tests.ScenePart;

namespace tests
{
    public class BattleViewTests
    {
        [Fact]
        public void BattleStatesShowStartThenPlayAndClearTheBattleWhenLeft()
        {
            TestGame.Start();
            var root = Child(null, "GenericTown", false);
            var ui = UiBuilder.Hud();
            var view = Add<GenericTownController>(root, "View", false);
            view.cameraController = Add<GenericTownCameraController>(view.gameObject, "Camera");
            view.cameraController.gameObject.AddComponent<Camera>();
            var battle = Add<GenericBattleController>(root, "Battle");
            battle.view = view;
            // The start state's camera position (1, 2, 3) is later expected as the camera's local
            // position while the start view is shown.
            battle.camStartState = new CameraState(new Vector3(1, 2, 3), Quaternion.identity, 40, 1);
            Views(battle);
            var filler = Child(root, "FillFighters");
            // The filler is listed as fill fighters to ignore. It must stay hidden in the start
            // state and be shown once play begins.
            battle.fillFightersToIgnore = new[] { filler };
            root.SetActive(true);
            var game = GameController.instance;

            // Pushing the start state must activate the battle view, its start screen and the
            // first HUD view, and must hide the town.
            game.NextView(Transitions.INSTANT, new GenericTownController.BattleStartState(battle, new BattleTargetModel { name = "Rival" }));
            Assert.True(view.IsActive() && battle.battleStart.gameObject.activeSelf && ui.hudViews[0].activeSelf);
            Assert.False(game.town.IsActive() || filler.activeSelf || battle.battlePlay.gameObject.activeSelf);
            Assert.Equal("Rival", battle.battleStart.txtTargetName.text);
            Assert.Equal(new Vector3(1, 2, 3), view.cameraController.transform.localPosition);

            // the units placed before the battle stay when it starts
            Add<UnitController>(battle.gameObject, "Unit");
            // The start state is replaced rather than pushed onto the stack, so one step back from
            // play must lead straight to the town.
            game.ReplaceView(Transitions.INSTANT, new GenericTownController.BattlePlayState(battle, new GetBattleInfo.Result()));
            Assert.True(battle.battlePlay.gameObject.activeSelf && filler.activeSelf && ui.hudViews[1].activeSelf);
            Assert.False(battle.battleStart.gameObject.activeSelf || ui.hudViews[0].activeSelf);
            Assert.Single(battle.GetComponentsInChildren<UnitController>());

            game.ViewBackInstant();
            // The frame lets the deferred destruction of the battle's units finish before the
            // assertion that none remain.
            TestGame.Frames(1);
            Assert.False(battle.IsActive() || view.IsActive());
            Assert.Empty(battle.GetComponentsInChildren<UnitController>());
            Assert.True(game.town.IsActive());

            // backing out of the start view with its back button clears it too
            game.NextView(Transitions.INSTANT, new GenericTownController.BattleStartState(battle, new BattleTargetModel { name = "Rival" }));
            Add<UnitController>(battle.gameObject, "Unit");
            // Here the back button found in the first HUD view takes the place of ViewBackInstant,
            // and it must clear the battle in the same way.
            UiBuilder.Find<Button>(ui.hudViews[0]).onClick.Invoke();
            TestGame.Frames(1);
            Assert.False(battle.IsActive());
            Assert.Empty(battle.GetComponentsInChildren<UnitController>());
            Object.Destroy(root);
        }

        [Fact]
        public void TownBattleShowsOneOfStartPlayAndDefenseAndResetsToTheTownCamera()
        {
            // This test builds its own town view and camera and never calls TestGame.Start.
            var root = Child(null, "TownBattle", false);
            var battle = root.AddComponent<TownBattleController>();
            Views(battle);
            battle.battleDefense = Add<BattleDefenseController>(root, "Defense", false);
            battle.fillFighters = Child(root, "FillFighters", false);
            battle.view = Add<TownController>(root, "Town");
            battle.view.gameObject.AddComponent<TownCameraController>().gameObject.AddComponent<Camera>();
            ((TownController)battle.view).cameraController = battle.view.GetComponent<TownCameraController>();
            root.SetActive(true);

            battle.ShowPlay();
            // Showing play and then defense must leave only defense visible. The fill fighters
            // stay hidden until EnableFillFighters(true) is called.
            battle.ShowDefense();
            Assert.True(battle.IsActive() && battle.battleDefense.gameObject.activeSelf);
            Assert.False(battle.battlePlay.gameObject.activeSelf || battle.fillFighters.activeSelf);
            battle.EnableFillFighters(true);
            Assert.True(battle.fillFighters.activeSelf);
            // ResetCamera must move the town camera to the local position of
            // TownCameraController.STATE_DEFAULT.
            battle.ResetCamera();
            Assert.Equal(TownCameraController.STATE_DEFAULT.position, battle.view.GetCamera().transform.localPosition);
            Object.Destroy(root);
        }

        [Fact]
        public void TrainingGroundDuelRunsFromLevelThreeWalksInFightsWalksBackAndStartsAgain()
        {
            TestGame.Start();
            // The duel is reached through the private fields of the town's citizen system by name
            // with Get.
            var duel = Get<CitizenSystemController>(GameController.instance.town.environment, "_citizenSystem").tgfc;
            var container = Get<Transform>(duel, "_fighterContainer");
            var left = Get<Transform[]>(duel, "_waypointsLeft");
            var right = Get<Transform[]>(duel, "_waypointsRight");
            var prefab = Get<TrainingGroundFighter[]>(duel, "_fighterPrefabs")[0];
            // Short delay and fight times let RunUntil reach each phase in few frames.
            Set(duel, "_delayTime", 1f);
            Set(duel, "_fightTime", 2f);
            var trainingGrounds = Models.town.buildings.First(b => b.name == "trainingGrounds");
            int level = trainingGrounds.level;
            // Setting the level to 3 and firing the town model change is what makes the duel
            // start.
            trainingGrounds.level = 3;
            Models.MaybeFire(Models.Types.town);
            try
            {
                // Two rounds show that the duel starts again after both fighters have walked back
                // and been removed.
                for (var round = 0; round < 2; round++)
                {
                    TestGame.RunUntil(() => Fighters(container).Length == 2 && Fighters(container).All(f => Triggered(f.GetComponent<Animator>(), "attack")));
                    var fighters = Fighters(container);
                    // When they attack, the fighters must stand at the last waypoint on their own
                    // sides.
                    Assert.Equal(left.Last().position, fighters[0].transform.position);
                    Assert.Equal(right.Last().position, fighters[1].transform.position);
                    // Each fighter must carry five parts taken from the head, item, torso, legs
                    // and shoes sets.
                    Assert.Equal(5, fighters[0].GetComponentsInChildren<Transform>().Count(t => t.name.StartsWith("Head") || t.name.StartsWith("Item") || t.name.StartsWith("Torso") || t.name.StartsWith("Legs") || t.name.StartsWith("Shoes")));
                    TestGame.RunUntil(() => Fighters(container).Length == 0);
                }
                // Building fighters must leave every head of the prefab's generator under the
                // prefab itself.
                Assert.All(prefab.GetComponent<FillFighterGenerator>().viking.heads, h => Assert.True(h != null && h.transform.parent == prefab.transform));
                // A third round then begins, so the finally block runs while a fighter exists.
                TestGame.RunUntil(() => Fighters(container).Length == 1);
            }
            finally
            {
                // The level is put back and the times are set to 10 and 30, so later tests see the
                // town as before.
                trainingGrounds.level = level;
                Models.MaybeFire(Models.Types.town);
                Set(duel, "_delayTime", 10f);
                Set(duel, "_fightTime", 30f);
            }
            TestGame.Frames(1);
            // One frame after the level change, the duel must be switched off and its fighters
            // removed.
            Assert.False(duel.gameObject.activeSelf);
            Assert.Empty(Fighters(container));
        }

        private static void Views(ABattleController battle)
        {
            // The start and play screens are created inactive, so only the battle states switch
            // them on.
            battle.battleStart = Add<BattleStartController>(battle.gameObject, "Start", false);
            battle.battleStart.txtTargetName = Add<Text>(battle.battleStart.gameObject, "Target");
            battle.battlePlay = Add<BattlePlayController>(battle.gameObject, "Play", false);
        }

        private static TrainingGroundFighter[] Fighters(Transform container)
        {
            return container.GetComponentsInChildren<TrainingGroundFighter>();
        }
    }
}
