/*
 * Plays sound effects, ambience and music from named AudioSources and maps volume settings onto an
 * AudioMixer. Awake registers a static instance, indexes each source array by GameObject name and
 * applies the current settings. The static Play methods look up sources by the requested sound's
 * name and do nothing while there is no instance or the setting is off. Coin and message cues come
 * from comparing user data with the previous update.
 */
using System;
using System.Collections.Generic;
using drataVio.models;
using drataVio.models.types;
using UnityEngine;
using UnityEngine.Audio;
using Object = UnityEngine.Object;
using drataVio.tutorial;

namespace scene.audio {
    public class SoundController : MonoBehaviour {
        public AudioSource soundSource;
		public AudioSource ambientSource;
		public AudioSource musicSource;
        public AudioMixer master = null;
        public AudioSource[] soundSources = default(AudioSource[]);
		public AudioSource[] ambientSources = default(AudioSource[]);
		public AudioSource[] musicSources = default(AudioSource[]);

		private static SoundController _instance;
        private Dictionary<string, AudioSource> _soundByName;
		private Dictionary<string, AudioSource> _ambientByName;
		private Dictionary<string, AudioSource> _musicByName;
		private AudioSource _currentAmbient;
		private AudioSource _currentMusic;
        /// <summary>
        /// -1 means no value has been seen yet, so the first user update only records a baseline
        /// and plays nothing.
        /// </summary>
        private int _prevCoin = -1;
        private int _prevUserUnreadMessages = -1;

        private void Awake() {
			_instance = this;
			DontDestroyOnLoad(this);

			TranslateAudioSources(soundSources, ref _soundByName);
			TranslateAudioSources(ambientSources, ref _ambientByName);
			TranslateAudioSources(musicSources, ref _musicByName);

			// Starting from the first entries gives the first switch a source to stop; an empty
			// array throws IndexOutOfRangeException here.
			this._currentAmbient = ambientSources[0];
			this._currentMusic = musicSources[0];

			User.Changed += OnUserChanged;

			Settings.SOUND.Changed += OnSoundSettingChanged;
			// Each handler is called once right away, so startup applies the current settings, not
			// just later changes.
			OnSoundSettingChanged(Settings.SOUND.IsEnabled());

			Settings.AMBIENCE.Changed += OnAmbienceSettingChanged;
			OnAmbienceSettingChanged(Settings.AMBIENCE.IsEnabled());

			Settings.MUSIC.Changed += OnMusicSettingChanged;
			OnMusicSettingChanged(Settings.MUSIC.IsEnabled());
		}

        /// <summary>
        /// Keys are GameObject names; two sources with the same name make Dictionary.Add throw
        /// ArgumentException.
        /// </summary>
        private static void TranslateAudioSources(AudioSource[] origin, ref Dictionary<string, AudioSource> target)
        {
            target = new Dictionary<string, AudioSource>(origin.Length);
            foreach (var audioSource in origin)
            {
                target.Add(audioSource.name, audioSource);
            }
        }

        /// <summary>
        /// Maps a volume from 0 to 1 onto -80 to 0 dB along a log curve. An input of 1 gives
        /// log(90)/log(90)*80-80 = 0 dB, 0.5 gives about 0.848*80-80 = -12 dB, and anything at or
        /// below 0 becomes -80 dB.
        /// </summary>
        private static float LogarithmicDbTransform(float volume)
        => volume <= 0f ? -80f : (Mathf.Log(89 * volume + 1) / Mathf.Log(90)) * 80 - 80;

        /// <summary>
        /// Divides the setting by 10, so a setting of 10 maps to 1 and 0 dB. The mixer parameter is
        /// named after the channel.
        /// </summary>
        public static void SetChannelVolume(SoundChannel channel, int volume)
        => _instance.master.SetFloat(channel.name, LogarithmicDbTransform(volume / 10f));

        public static void PlaySound(Sound sound) {
            if (_instance != null && Settings.SOUND.IsEnabled()) {
				_instance.DoPlaySound(sound);
			}
		}

		private void DoPlaySound(Sound sound) {
			// A sound with no source of that name throws KeyNotFoundException.
			_soundByName[sound.name].Play();
		}

		public static void PlayAmbient(AmbientSound ambient) {
            if (_instance != null && Settings.SOUND.IsEnabled()) {
                _instance.DoPlayAmbient(ambient);
			}
		}

		/// <summary>
		/// One ambient loop plays at a time: the current one stops before the new source becomes
		/// current.
		/// </summary>
		private void DoPlayAmbient(AmbientSound ambient) {
			_currentAmbient.Stop();
			_currentAmbient = _ambientByName[ambient.name];
			_currentAmbient.Play();
		}

		public static void PlayMusic(MusicTrack track) {
			if (_instance != null && Settings.MUSIC.IsEnabled()) {
				_instance.DoPlayMusic(track);
			}
		}

		public static void StopMusic()
			=> _instance._currentMusic.Stop();

		public static void MuteAllAudio() {
			AudioListener.pause = true;
		}

		public static void UnMuteAllAudio() {
			AudioListener.pause = false;
		}

		private void DoPlayMusic(MusicTrack track) {
			_currentMusic.Stop();
			_currentMusic = _instance._musicByName[track.name];
			_currentMusic.Play();
		}

		public void OnUserChanged() {
            if (_prevCoin != -1 && Models.user.coin < _prevCoin) {
                Sound.COINS_SPENT.Play();
            }
            _prevCoin = Models.user.coin;

            if (_prevUserUnreadMessages != -1 && Models.user.numUnreadMessages > _prevUserUnreadMessages) {
                Sound.NEW_MESSAGE.Play();
            }
            _prevUserUnreadMessages = Models.user.numUnreadMessages;
		}

		public void OnSoundSettingChanged(bool isEnabled) {
            if (!isEnabled) {
                soundSource.Stop();
            }
            SetChannelVolume(SoundChannel.SFX, prefabs.settings.SoundSetting.GetVolume());
        }

        public void OnAmbienceSettingChanged(bool isEnabled) {
            if (isEnabled) {
				AmbientSound.DEFAULT.Play();
			} else {
				ambientSource.Stop();
                soundSource.Stop();
            }
            SetChannelVolume(SoundChannel.AMBIENCE, prefabs.settings.AmbienceSetting.GetVolume());
        }

        public void OnMusicSettingChanged(bool isEnabled) {
            if (isEnabled) {
				MusicTrack.DEFAULT.Play();
			} else {
				musicSource.Stop();
			}
            SetChannelVolume(SoundChannel.MUSIC, prefabs.settings.MusicSetting.GetVolume());
        }

        //Used to triangulate sounds
		public static void Move(Vector3 worldPosition) {
            if (_instance != null) {
                _instance.transform.position = worldPosition;
            }
		}
	}
}
