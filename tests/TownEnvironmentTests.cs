/*
 * Builds pieces of the town environment by hand in an empty scene. ScenePart creates children,
 * adds components and reads or writes private fields, and the tests then check what
 * EnvironmentController, the citizen system, the way points, the port ships and the ship
 * construction show over frames. Roots are created inactive and activated only once every field is
 * set, because Unity runs a component's start-up code when its object becomes active. Citizens and
 * Ships build small systems that several tests share, and each test destroys its root at the end.
 */
using System.Collections.Generic;
using System.Linq;
using battle.visualization;
using drataVio.animations;
using drataVio.models;
using scene;
using town.citizens;
using town.environment;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;
using static tests.ScenePart;

namespace tests
{
    public class TownEnvironmentTests
    {
        [Fact]
        public void EnvironmentShowsSideBuildingsDecorationsCitizensAndShipsOfTheProfile()
        {
            TestGame.Start();
            var root = Child(null, "Environment", false);
            var environment = root.AddComponent<EnvironmentController>();
            // Three side buildings, each with a ground child and a building child, so the check
            // below can see which are built and which still show bare ground.
            var sides = Enumerable.Range(0, 3).Select(i =>
            {
                var side = Add<SideBuilding>(root, "Side" + i);
                Set(side, "ground", Child(side.gameObject, "Ground"));
                Set(side, "building", Child(side.gameObject, "Building"));
                return side;
            }).ToArray();
            Set(environment, "sideBuildings", sides);
            Set(environment, "sideBuildingMeshCombiner", Add<MeshCombiner>(root, "SideCombiner"));
            // The fountain and flag start inactive and the statue starts active, so the profile,
            // not the starting state, must decide what is shown.
            var fountain = Add<TownDecorationController>(root, "Fountain", false);
            fountain.decorationID = 1;
            var statue = Add<TownDecorationController>(root, "Statue");
            statue.decorationID = 2;
            var flag = Add<TownDecorationFlagController>(root, "Flag", false);
            var cloth = Add<Renderer>(flag.gameObject, "Cloth");
            cloth.sharedMaterials = new[] { new Material(), new Material() };
            Set(flag, "_renderers", new[] { cloth });
            // Two flag textures, told apart only by their names; the profile decides which one
            // goes onto the cloth's second material.
            Set(flag, "_flags", new Texture[] { new Texture2D(1, 1, TextureFormat.DXT1, false) { name = "3" }, new Texture2D(1, 1, TextureFormat.DXT1, false) { name = "5" } });
            Set(environment, "townDecorations", new ATownDecoration[] { fountain, statue, flag });
            Set(environment, "townDecorationMeshCombiner", Add<MeshCombiner>(root, "DecorationCombiner"));
            var citizens = Citizens(root);
            Set(environment, "_citizenSystem", citizens);
            var ships = Ships(root);
            Set(environment, "_portShipSystem", ships);
            root.SetActive(true);

            // The two booleans, both true here, let citizens and ships show; the second call
            // below, with both false, hides them.
            environment.SetSimple(Models.user, true, true);

            var built = EnvironmentController.GetNumSideBuildings(Models.user.builtBuildings);
            Assert.InRange(built, 1, 2);
            // Sides with an index below the computed count must show the building with the ground
            // hidden; for the remaining sides that combination must not hold.
            Assert.All(sides, (s, i) => Assert.Equal(i < built, Get<GameObject>(s, "building").activeSelf && !Get<GameObject>(s, "ground").activeSelf));
            Assert.True(fountain.gameObject.activeSelf && flag.gameObject.activeSelf && citizens.gameObject.activeSelf && ships.gameObject.activeSelf);
            Assert.False(statue.gameObject.activeSelf);
            Assert.Equal("3", cloth.sharedMaterials[1].GetTexture(Shader.PropertyToID("_Diffuse")).name);

            environment.SetSimple(Models.user, false, false);
            Assert.False(citizens.gameObject.activeSelf || ships.gameObject.activeSelf);
            Object.Destroy(root);
        }

        [Theory]
        [InlineData(null, 0)]
        [InlineData(2, 1)]
        [InlineData(40, 12)]
        public void SideBuildingsFollowTheMainLevel(int? mainLevel, int sideBuildings)
        {
            // A granary at level 50 is present in every case and must not count, so only the main
            // building's level drives the number: no main gives 0, level 2 gives 1, level 40 gives
            // 12.
            var built = new Dictionary<string, int> { { "granary", 50 } };
            if (mainLevel.HasValue)
            {
                built["main"] = mainLevel.Value;
            }
            Assert.Equal(sideBuildings, EnvironmentController.GetNumSideBuildings(built));
        }

        [Fact]
        public void CitizensSpawnAtBuiltPlacesAndWalkToTheirEnd()
        {
            TestGame.Start();
            var root = Child(null, "Town", false);
            var citizens = Citizens(root);
            root.SetActive(true);

            // Show enables spawn points and despawners by what the profile has built: the main
            // building yes, the wood store no, and only the first side place.
            citizens.Show(Models.user);

            Assert.True(citizens.buildingSpawnPoints[0].gameObject.activeSelf && citizens.buildingDespawners[0].gameObject.activeSelf);
            Assert.False(citizens.buildingSpawnPoints[1].gameObject.activeSelf || citizens.buildingDespawners[1].gameObject.activeSelf);
            Assert.True(citizens.sideBuildingSpawnPoints[0].gameObject.activeSelf);
            Assert.False(citizens.sideBuildingSpawnPoints[1].gameObject.activeSelf);
            // The training-ground fighters show exactly when the town's training grounds are at
            // level 3 or above.
            Assert.Equal(Models.town.buildings.First(b => b.name == "trainingGrounds").level >= 3, citizens.tgfc.gameObject.activeSelf);
            // half of the three open spawn points get a citizen at once, each with one piece per body slot
            Assert.Equal(1, citizens.citizenContainer.childCount);
            var first = citizens.citizenContainer.GetChild(0).GetComponent<CitizenController>();
            // After one frame the citizen keeps four children, one per body slot, all active.
            TestGame.Frames(1);
            Assert.Equal(4, first.transform.childCount);
            Assert.All(first.GetComponentsInChildren<Transform>().Skip(1), t => Assert.True(t.gameObject.activeSelf));

            var end = citizens.otherDespawners[0].transform.position;
            // The citizen walks from its spawn point past the way point at x 2 to the harbour at x
            // 4, and it must then be destroyed there.
            TestGame.RunUntil(() => Vector3.Distance(first.transform.position, end) < 0.01f);
            TestGame.RunUntil(() => first == null);
            // Spawning goes on until three citizens are out, and thirty more frames show that the
            // count stays at three.
            TestGame.RunUntil(() => citizens.citizenContainer.childCount == 3);
            TestGame.Frames(30);
            Assert.Equal(3, citizens.citizenContainer.childCount);
            // showing again keeps one spawn chain
            citizens.Show(Models.user);
            // A second Show must not start another spawn loop, so the private promise timer still
            // holds a single wait.
            Assert.Single(Get<System.Collections.IList>(Get<object>(citizens, "_promiseTimer"), "waits"));
            Object.Destroy(root);
        }

        [Fact]
        public void WayPointsGoOnWithoutTurningBackUnlessTheyMust()
        {
            var root = Child(null, "WayPoints");
            var a = Add<CitizenWayPoint>(root, "A");
            var b = Add<CitizenWayPoint>(root, "B");
            var end = Add<CitizenDespawner>(root, "End");
            // A offers b and the end, while b offers only a, so a walker on b can only go back.
            a.nextWayPoints = new ICitizenWayPoint[] { b, end };
            b.nextWayPoints = new ICitizenWayPoint[] { a };
            end.gameObject.AddComponent<BoxCollider>();

            // Coming from b, a picks the end on every one of twenty tries, so it never turns back
            // while another way is open.
            Assert.All(Enumerable.Range(0, 20), i => Assert.Same(end, a.GetNext(b)));
            Assert.Same(a, b.GetNext(a));
            b.nextWayPoints = new ICitizenWayPoint[0];
            // With no next way points, b gives null instead of turning back, and a despawner gives
            // null because it ends the walk.
            Assert.Null(b.GetNext(a));
            Assert.Null(end.GetNext(a));
            Object.Destroy(root);
        }

        [Fact]
        public void PortShipsSailInTurnAsTheirAnimationTells()
        {
            var root = Child(null, "Port", false);
            var system = Ships(root);
            root.SetActive(true);
            // With the system enabled at town level 7, no ship is out after 29 frames and exactly
            // one is out after 31.
            system.Enable(true);
            system.AdjustSpawnRates(7);
            var ships = Get<Portship[]>(system, "_ships");

            TestGame.Frames(29);
            Assert.DoesNotContain(ships, s => s.gameObject.activeSelf);
            TestGame.Frames(2);
            var ship = Assert.Single(ships, s => s.gameObject.activeSelf);
            var animator = ship.GetComponent<Animator>();

            // Playing a state on the animator must show the model for that action and move the
            // model container to that model's offset.
            animator.Play("Enter");
            var coming = Assert.Single(ship.models, m => m.gameObject.activeSelf);
            Assert.Equal(PortshipAction.Coming, coming.action);
            Assert.Equal(coming.offset, ship.modelContainer.transform.localPosition);
            var sailing = animator.speed;
            // The entering speed lies between 0.6 and 1.1, and leaving must use that same speed
            // plus 0.2; the leaving model keeps the type of the coming one.
            Assert.InRange(sailing, 0.6f, 1.1f);
            animator.Play("Wait");
            Assert.Equal(PortshipAction.Waiting, Assert.Single(ship.models, m => m.gameObject.activeSelf).action);
            animator.Play("Leave");
            var leaving = Assert.Single(ship.models, m => m.gameObject.activeSelf);
            Assert.Equal((PortshipAction.Leaving, coming.type), (leaving.action, leaving.type));
            Assert.Equal(sailing + 0.2f, animator.speed, 3);
            animator.Play("Despawn");
            Assert.False(ship.gameObject.activeSelf);
            Object.Destroy(root);
        }

        [Fact]
        public void PortShipRatesFollowTheTownLevel()
        {
            var system = Add<PortShipSystem>(null, "Port", false);
            system.AdjustSpawnRates(50);
            // At town level 50 the wait range becomes 22 to 90; the system is never activated, so
            // only AdjustSpawnRates sets these fields.
            Assert.Equal((22, 90), (Get<int>(system, "_minWaitTime"), Get<int>(system, "_maxWaitTime")));
            Object.Destroy(system.gameObject);
        }

        [Fact]
        public void ShipIsBuiltInStagesThenLiftsOff()
        {
            var root = Child(null, "Shipyard", false);
            var yard = root.AddComponent<ShipConstruction>();
            var stages = Enumerable.Range(0, 4).Select(i => Add<Renderer>(root, "Stage" + i)).ToArray();
            Set(yard, "stages", stages);
            var fx = Add<ParticleSystem>(root, "Fx");
            var finish = Add<ParticleSystem>(root, "Finish");
            var sign = Child(root, "Sign");
            var progress = Add<Text>(sign, "Progress");
            var ship = Child(root, "LiftOff");
            var animator = Add<Animator>(root, "LiftOffAnimator");
            Set(yard, "fx", fx);
            Set(yard, "finish", finish);
            Set(yard, "introSign", sign);
            Set(yard, "introProgress", progress);
            Set(yard, "liftOffShip", ship);
            Set(yard, "liftOffAnimator", animator);
            root.SetActive(true);
            // Everything starts hidden, so each later check shows only what Begin, Progress and
            // Finish turned on.
            Assert.False(stages.Any(s => s.gameObject.activeSelf) || fx.gameObject.activeSelf || sign.activeSelf || ship.activeSelf);

            yard.Begin(true);
            yard.Progress(0.5, true);
            Assert.True(fx.gameObject.activeSelf && sign.activeSelf);
            // The sign formats progress with P0 in the current culture, so the test formats 0.5
            // the same way instead of fixing a string.
            Assert.Equal(0.5.ToString("P0"), progress.text);
            // At half progress only the second of the four stages shows.
            Assert.Equal(new[] { false, true, false, false }, stages.Select(s => s.gameObject.activeSelf));

            yard.Finish();
            TestGame.Frames(1);
            // One frame after Finish, the last stage and the finish effect show while the build
            // effect and the sign are gone. Sixty-one frames later the stages and the effect clear
            // and the ship lifts off, and 91 frames after that the lift-off ship and its animator
            // are off.
            Assert.True(stages[3].gameObject.activeSelf && finish.gameObject.activeSelf);
            Assert.False(fx.gameObject.activeSelf || sign.activeSelf);
            TestGame.Frames(61);
            Assert.False(finish.gameObject.activeSelf || stages.Any(s => s.gameObject.activeSelf));
            Assert.True(ship.activeSelf && animator.enabled);
            TestGame.Frames(91);
            Assert.False(ship.activeSelf || animator.enabled);
            Object.Destroy(root);
        }

        // Building, side and other places (main built, wood store not) lead over one way point to the harbour.
        private static CitizenSystemController Citizens(GameObject parent)
        {
            var citizens = Add<CitizenSystemController>(parent, "Citizens");
            citizens.citizenContainer = Child(citizens.gameObject, "Container").transform;
            // Equal minimum and maximum spawn times leave no range to pick from, so every spawn
            // waits the same time.
            citizens.minSpawnTime = citizens.maxSpawnTime = 1;
            citizens.tgfc = Add<TrainingGroundFighterController>(citizens.gameObject, "TrainingGround", false);
            Set(citizens.tgfc, "_fighterContainer", citizens.tgfc.transform);
            var way = Add<CitizenWayPoint>(citizens.gameObject, "Way");
            way.transform.position = new Vector3(2, 0, 0);
            // Places sit along the x axis: building spawn points at 0, side places at 1, the way
            // point at 2, the gate at 3 and the harbour at 4, and every spawn point leads to that
            // one way point.
            citizens.otherDespawners = new[] { Place<CitizenDespawner>(citizens, "Harbour", 4) };
            way.nextWayPoints = new ICitizenWayPoint[] { citizens.otherDespawners[0] };
            citizens.buildingSpawnPoints = new[] { Place<CitizenSpawnPoint>(citizens, "main", 0), Place<CitizenSpawnPoint>(citizens, "woodStore", 0) };
            // The second side spawn point must stay off while Side0 shows, as the citizen test
            // checks.
            citizens.sideBuildingSpawnPoints = new[] { Place<CitizenSpawnPoint>(citizens, "Side0", 1), Place<CitizenSpawnPoint>(citizens, "Side11", 1) };
            citizens.otherSpawnPoints = new[] { Place<CitizenSpawnPoint>(citizens, "Gate", 3) };
            foreach (var point in citizens.buildingSpawnPoints.Concat(citizens.sideBuildingSpawnPoints).Concat(citizens.otherSpawnPoints))
            {
                point.nextWayPoints = new ICitizenWayPoint[] { way };
            }
            citizens.buildingDespawners = new[] { Place<CitizenDespawner>(citizens, "main", 0), Place<CitizenDespawner>(citizens, "woodStore", 0) };
            citizens.sideBuildingDespawners = new[] { Place<CitizenDespawner>(citizens, "Side0", 1) };

            // The citizen template lives under an inactive Prefabs object, so the template itself
            // stays idle in the scene.
            var citizen = Add<CitizenController>(Child(citizens.gameObject, "Prefabs", false), "Citizen");
            citizen.navMeshAgent = citizen.gameObject.AddComponent<NavMeshAgent>();
            citizen.animator = citizen.gameObject.AddComponent<Animator>();
            var look = citizen.gameObject.AddComponent<PedestrianGenerator>();
            look.fat = Look(citizen.gameObject, "Fat");
            look.skinny = Look(citizen.gameObject, "Skinny");
            citizens.citizenPrefabs = new[] { citizen };
            return citizens;
        }

        private static T Place<T>(Component parent, string name, float x) where T : Component
        {
            var place = Add<T>(parent.gameObject, name);
            place.transform.position = new Vector3(x, 0, 0);
            return place;
        }

        private static PedestrianGenerator.Character Look(GameObject parent, string body)
        {
            // Each slot gets two inactive pieces, one with a SkinnedMeshRenderer and one bare, for
            // both the fat body and the skinny body.
            GameObject[] Pieces(string slot) => new[] { Add<SkinnedMeshRenderer>(parent, body + slot + "A", false).gameObject, Child(parent, body + slot + "B", false) };
            return new PedestrianGenerator.Character { hair = Pieces("Hair"), heads = Pieces("Head"), torsos = Pieces("Torso"), legs = Pieces("Legs") };
        }

        // Two ships, each with a model per type and action, whose animator tells them its states.
        private static PortShipSystem Ships(GameObject parent)
        {
            var system = Add<PortShipSystem>(parent, "PortShips", false);
            Set(system, "_ships", Enumerable.Range(0, 2).Select(i =>
            {
                var ship = Add<Portship>(system.gameObject, "Ship" + i, false);
                ship.gameObject.AddComponent<Animator>().behaviours.Add(new AnimationStateListener());
                ship.modelContainer = Child(ship.gameObject, "Models");
                var n = 0;
                ship.models = new[] { PortshipType.OYSTER, PortshipType.MUSCLE }.SelectMany(type =>
                    new[] { PortshipAction.Coming, PortshipAction.Waiting, PortshipAction.Leaving }.Select(action =>
                    {
                        var model = Add<PortshipModel>(ship.modelContainer, type + "" + action);
                        model.type = type;
                        model.action = action;
                        // n counts across both types and all three actions, so a ship's six models
                        // get offsets 0 to 5, and the container's position shows which model set
                        // it.
                        model.offset = new Vector3(n++, 0, 0);
                        return model;
                    })).ToArray();
                return ship;
            }).ToArray());
            return system;
        }
    }
}
