/*
 * Checks scene features: special-event entries that follow the user's events, the water feature
 * picked at start by memory size and its override, cutscene audio and skipping, decorations that
 * move with time, a tween path, and animation-event handlers. Objects are made with the ScenePart
 * helpers Child and Add, often under an inactive root that is switched on after its fields are
 * set, and destroyed at the end. Scene and WaitAction are small ACutscene and AAction subclasses
 * made for the cutscene test.
 */
using System;
using System.Collections.Generic;
using drataVio;
using drataVio.core;
using drataVio.cutscene;
using drataVio.cutscene.audio;
using drataVio.models;
using drataVio.town;
using RSG;
using scene;
using scene.audio;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;
using static tests.ScenePart;

namespace tests
{
    public class SceneFeatureTests
    {
        [Fact]
        public void SpecialEventEntriesFollowTheUserAndHideDuringTheIntro()
        {
            TestGame.Start();
            var events = GameController.instance.specialEvents;
            try
            {
                Models.user.easterEvent = new User.EasterEvent();
                Models.user.xmasEvent = new User.XmasEvent();
                // MaybeUpdate followed by FireIfUpdated passes the changed user on, so the entries
                // update.
                User.MaybeUpdate(Models.user);
                User.FireIfUpdated();
                Assert.True(events.easter.entry.activeSelf && events.xmas.entry.activeSelf);
                // The user has no Halloween or advent event, so those entries stay hidden.
                Assert.False(events.halloween.entry.activeSelf || events.advent.entry.activeSelf);

                // True hides every entry during the intro; false brings back the ones the user
                // has.
                events.PrepareForIntro(true);
                Assert.False(events.easter.entry.activeSelf || events.xmas.entry.activeSelf);
                events.PrepareForIntro(false);
                Assert.True(events.easter.entry.activeSelf);
            }
            finally
            {
                Models.user.easterEvent = null;
                Models.user.xmasEvent = null;
                // Clears the events and calls Refresh directly, so later tests see no entries.
                events.Refresh();
            }
            Assert.False(events.easter.entry.activeSelf);
        }

        [Fact]
        public void WaterFeatureIsCheckedAtGameStartAndCanBeOverridden()
        {
            TestGame.Start();
            // The root stays inactive until every field below is set, so the start check sees them
            // all.
            var root = Child(null, "Performance", false);
            var performance = root.AddComponent<PerformanceController>();
            performance.waterWithDepth = Child(root, "Water");
            performance.staticWater = Child(root, "StaticWater");
            performance.depthCamera = Add<DepthCamera>(root, "Depth");
            performance.flyinDepthCamera = Add<DepthCamera>(root, "FlyinDepth");
            root.SetActive(true);

            var depth = performance.waterWithDepth.activeSelf;
            // With more than 2048 MB of memory, water with depth is chosen: at 4096 MB, depth
            // water and both depth cameras are on and static water is off.
            Assert.Equal(SystemInfo.systemMemorySize > 2048, depth);
            Assert.NotEqual(depth, performance.staticWater.activeSelf);
            Assert.True(depth == performance.depthCamera.gameObject.activeSelf && depth == performance.flyinDepthCamera.gameObject.activeSelf);

            var water = performance.GetFeature(PerformanceController.FeatureType.Water);
            // Overrides with the opposite choice; RevertOverride returns to the start check's
            // result.
            water.OverrideWith(!depth);
            Assert.Equal(!depth, performance.waterWithDepth.activeSelf);
            Assert.Equal(depth, performance.staticWater.activeSelf);
            water.RevertOverride();
            Assert.Equal(depth, performance.waterWithDepth.activeSelf);
            Object.Destroy(root);
        }

        [Fact]
        public void CutsceneAudioStopsTheMusicAndRunsItsActionsAndEscapeSkips()
        {
            TestGame.Start();
            var root = Child(null, "Cutscene", false);
            var cutscene = root.AddComponent<Scene>();
            var audio = root.AddComponent<Audio>();
            var sounds = Child(root, "Sounds");
            var first = sounds.AddComponent<WaitAction>();
            var second = sounds.AddComponent<WaitAction>();
            // Only first is in audio.actions, yet second, which sits on the same Sounds object,
            // also gets the cutscene as its parent, as checked below.
            second.seconds = 2;
            audio.actions = new AAction[] { first };
            root.SetActive(true);
            var music = TestGame.app.GetComponent<SoundController>().musicSource;
            var wasPlaying = music.isPlaying;
            // Starts the default music so the test can see cutscene audio stop it.
            MusicTrack.DEFAULT.Play();

            cutscene.Play();
            var done = false;
            audio.Play(cutscene).Then(() => done = true).Done();
            Assert.False(music.isPlaying);
            Assert.Same(cutscene, second.parent);
            // The promise is still pending after 11 frames and settled after 21, so the actions'
            // waits decide when it ends.
            TestGame.Frames(11);
            Assert.False(done);
            TestGame.Frames(10);
            Assert.True(done);

            // escape ends a skippable cutscene only
            TestGame.Frames(1);
            // The cutscene is not skippable yet, so Escape leaves it running.
            Host.PressKey(KeyCode.Escape);
            TestGame.Frames(1);
            Assert.True(cutscene.isRunning);
            cutscene.isSkippable = true;
            Host.PressKey(KeyCode.Escape);
            TestGame.Frames(1);
            Assert.False(cutscene.isRunning);
            // Stop deactivates the cutscene's root.
            cutscene.Stop();
            Assert.False(root.activeSelf);
            // Music is stopped only if it was not playing before the test.
            if (!wasPlaying)
            {
                SoundController.StopMusic();
            }
            Object.Destroy(root);
        }

        [Fact]
        public void DecorationsMoveWithTime()
        {
            // Decorations need no game start; the inactive root is switched on after the lights
            // are set.
            var root = Child(null, "Decorations", false);
            var cloud = Add<CloudController>(root, "Cloud");
            var sky = cloud.gameObject.AddComponent<Renderer>();
            var target = Child(root, "Target");
            var cam = Add<RotateCamAroundObject>(root, "Camera");
            cam.target = target;
            cam.speed = 90;
            cam.transform.position = new Vector3(10, 0, 0);
            var propeller = Add<RotateTarnsform>(root, "Propeller");
            var sign = Add<ForSaleIcon>(root, "ForSale");
            var police = Add<PoliceCarBlink>(root, "Police");
            police.redLight = police.gameObject.AddComponent<Light>();
            police.blueLight = Add<Light>(police.gameObject, "Blue");
            root.SetActive(true);

            TestGame.Frames(1);
            // The police lights alternate: red on and blue off after 1 frame, then swapped after
            // 8.
            Assert.True(police.redLight.enabled);
            Assert.False(police.blueLight.enabled);
            TestGame.Frames(7);
            Assert.False(police.redLight.enabled);
            Assert.True(police.blueLight.enabled);
            TestGame.Frames(2);

            // The cloud's offset is read from the material's private offsets dictionary under
            // _MainTex.
            var offset = Get<Dictionary<string, Vector2>>(sky.material, "offsets")["_MainTex"];
            // x scrolls at 0.02 per second and y is 0.3 of x; at Time.time 10 that gives x 0.2 and
            // y 0.06.
            Assert.Equal(Time.time * 0.02f, offset.x, 4);
            Assert.Equal(offset.x * 0.3f, offset.y, 4);
            // The camera keeps its starting distance of 10 from the target while it turns, and
            // ends on the negative z axis.
            Assert.Equal(10f, Vector3.Distance(cam.transform.position, target.transform.position), 3);
            Assert.Equal(-10f, cam.transform.position.z, 3);
            // The propeller bobs by sin(t) × 0.1, and the sale sign by sin(4.3t) × 0.05.
            Assert.Equal(Mathf.Sin(Time.time) * 0.1f, propeller.transform.localPosition.z, 4);
            Assert.Equal(Mathf.Sin(Time.time * 4.3f) * 0.05f, sign.transform.localPosition.z, 4);
            Object.Destroy(root);
        }

        [Fact]
        public void TweenPutsObjectsOnThePathThroughTheInnerPoints()
        {
            var tween = Add<vTween>(null, "Path");
            // A parameter of 0 lands on the second point (x 0), 1 on the fourth (x 2), and 0.25
            // halfway between (x 0.5); anything above 1 throws.
            tween.controlPoints = new[] { new Vector3(-1, 0, 0), Vector3.zero, new Vector3(1, 0, 0), new Vector3(2, 0, 0), new Vector3(3, 0, 0) };
            var go = new GameObject("Boat");

            tween.PutOnPath(go, 0);
            Assert.Equal(0f, go.transform.localPosition.x, 4);
            tween.PutOnPath(go, 0.25f);
            Assert.Equal(0.5f, go.transform.localPosition.x, 4);
            tween.PutOnPath(go, 1);
            Assert.Equal(2f, go.transform.localPosition.x, 4);
            Assert.Throws<ArgumentOutOfRangeException>(() => tween.PutOnPath(go, 1.5f));
            Object.Destroy(tween.gameObject);
            Object.Destroy(go);
        }

        [Fact]
        public void AnimationEventsPlayParticlesAndMeltThePuddle()
        {
            var root = Child(null, "Animals");
            var rabbit = root.AddComponent<RabbitAnimatorController>();
            rabbit.chargeParticles = new[] { Add<ParticleSystem>(root, "Charge") };
            rabbit.takeOffParticles = new[] { Add<ParticleSystem>(root, "TakeOff") };
            rabbit.landingParticles = new[] { Add<ParticleSystem>(root, "Landing") };
            var snowman = root.AddComponent<SnowmanAnimationController>();
            snowman.chargeParticles = new ParticleSystem[0];
            snowman.shootParticles = new[] { Add<ParticleSystem>(root, "Shoot") };
            // The puddle starts inactive; Melt must activate it as well as play it.
            snowman.puddle = Add<Animation>(root, "Puddle", false);

            // The handlers are called by name. TakeOff plays only the rabbit's take-off particles,
            // and Discharge plays the snowman's shoot particles, even with an empty charge array.
            Call(rabbit, "TakeOff");
            Call(snowman, "Discharge");
            Call(snowman, "Melt");

            Assert.False(Get<bool>(rabbit.chargeParticles[0], "isPlaying") || Get<bool>(rabbit.landingParticles[0], "isPlaying"));
            Assert.True(Get<bool>(rabbit.takeOffParticles[0], "isPlaying") && Get<bool>(snowman.shootParticles[0], "isPlaying"));
            Assert.True(snowman.puddle.gameObject.activeSelf && Get<bool>(snowman.puddle, "isPlaying"));
            Object.Destroy(root);
        }

        // A cutscene as the scenes hold them: running from Play until it is stopped or skipped.
        private class Scene : ACutscene
        {
            /// <summary>
            /// Play only sets _isRunning, so a Stop or a skip is all it takes to end the cutscene.
            /// </summary>
            public override void Play()
            {
                _isRunning = true;
            }
        }

        // An audio action that lasts some seconds.
        private class WaitAction : AAction
        {
            /// <summary>
            /// Defaults to 1 second.
            /// </summary>
            public float seconds = 1;

            /// <summary>
            /// Exposes _parent so the test can see which cutscene Audio assigned.
            /// </summary>
            public ACutscene parent => _parent;

            public override IPromise Run()
            {
                // The promise settles once App.promiseTimer has counted the given seconds.
                return App.promiseTimer.WaitFor(seconds);
            }
        }
    }
}
