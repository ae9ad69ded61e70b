/*
 * Helpers find one of the sound controller's AudioSources by name and read a mixer channel's
 * level, and SettingsTests uses both of them. The tests check that loops, effects and ambient
 * sounds follow the music and sound settings, and that user changes play their sounds. Every
 * setting that a test switches is turned back on in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using drataVio;
using drataVio.models;
using drataVio.models.types;
using scene.audio;
using UnityEngine;
using Xunit;

namespace tests
{
    public class SoundControllerTests
    {
        public static AudioSource Source(string name)
        {
            TestGame.Start();
            var sound = App.instance.GetComponent<SoundController>();
            // Single throws unless exactly one source across the sound, ambient and music pools
            // has the name, so source names must be unique across all three pools.
            return sound.soundSources.Concat(sound.ambientSources).Concat(sound.musicSources).Single(s => s.name == name);
        }

        public static float Mixer(string channel)
        {
            var mixer = App.instance.GetComponent<SoundController>().master;
            // Reads the mixer's private _values dictionary, so asking for a channel that was never
            // set throws KeyNotFoundException.
            return ScenePart.Get<Dictionary<string, float>>(mixer, "_values")[channel];
        }

        [Theory]
        [InlineData("music", "musicDefault", "musicVolume")]
        [InlineData("ambience", "ambientDefault", "ambienceVolume")]
        public void LoopsFollowTheirSettingAtTheStoredVolume(string setting, string source, string channel)
        {
            var loop = Source(source);
            try
            {
                // Switching the setting off first makes the later switch-on a real change, so both
                // the loop start and the volume write get exercised.
                Settings.instance[setting].SetValue(false);
                Assert.False(loop.isPlaying);

                Settings.instance[setting].SetValue(true);
                Assert.True(loop.isPlaying);
                // The default volume 6 of 10 on the log curve: log(89 * 0.6 + 1) / log(90) * 80 - 80 dB.
                Assert.Equal(Math.Log(54.4) / Math.Log(90) * 80 - 80, Mixer(channel), 3);
            }
            finally
            {
                Settings.instance[setting].SetValue(true);
            }
        }

        [Fact]
        public void SoundEffectsAndAmbientSoundsPlayOnlyWhileSoundIsOn()
        {
            var button = Source("button");
            var ambient = Source("ambientDefault");
            // Both sources are stopped first, so isPlaying below reflects only the Play calls made
            // in this test.
            button.Stop();
            ambient.Stop();
            try
            {
                Settings.SOUND.SetValue(false);
                Sound.BUTTON.Play();
                AmbientSound.DEFAULT.Play();
                Assert.False(button.isPlaying || ambient.isPlaying);

                Settings.SOUND.SetValue(true);
                Sound.BUTTON.Play();
                AmbientSound.DEFAULT.Play();
                Assert.True(button.isPlaying && ambient.isPlaying);
            }
            finally
            {
                Settings.SOUND.SetValue(true);
            }
        }

        [Fact]
        public void SpentCoinsAndNewMessagesPlayTheirSounds()
        {
            var coins = Source("coinsSpent");
            var message = Source("newMessage");
            var user = Models.user;
            coins.Stop();
            message.Stop();

            // One coin fewer and one more unread message than the current user are what trigger
            // the coins-spent and new-message sounds.
            UserAndTownChangeTests.AdoptUser(user, u => { u.coin--; u.numUnreadMessages++; });
            Assert.True(coins.isPlaying);
            Assert.True(message.isPlaying);

            // Back: more coins and fewer messages play nothing.
            coins.Stop();
            message.Stop();
            UserAndTownChangeTests.AdoptUser(user, u => { });
            Assert.False(coins.isPlaying);
            Assert.False(message.isPlaying);
        }
    }
}
