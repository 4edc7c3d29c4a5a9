using System.Collections.Generic;
using UnityEngine;

namespace DalnoRa.Core
{
    /// <summary>
    /// Plays the game's sound effects by clip name and keeps the sound and music settings
    /// (PlayerPrefs "sound_enabled" / "music_enabled", 1 or 0; both off when never saved, as
    /// SettingPopup reads them).
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        private static SoundManager _instance;

        /// <summary>
        /// The live manager; one is made (kept across scenes) when none exists yet.
        /// </summary>
        public static SoundManager instance
        {
            get
            {
                if (_instance == null)
                {
                    var obj = new GameObject("SoundManager");
                    _instance = obj.AddComponent<SoundManager>();
                }
                return _instance;
            }
        }

        private readonly Dictionary<string, AudioClip> sounds = new Dictionary<string, AudioClip>();
        private AudioSource audioSource;

        private void Awake()
        {
            if (_instance != null && _instance != this)
            {
                Destroy(gameObject);
                return;
            }
            _instance = this;
            DontDestroyOnLoad(gameObject);
            audioSource = gameObject.AddComponent<AudioSource>();
        }

        private bool SoundEnabled
        {
            get { return PlayerPrefs.GetInt("sound_enabled") == 1; }
        }

        private bool MusicEnabled
        {
            get { return PlayerPrefs.GetInt("music_enabled") == 1; }
        }

        /// <summary>
        /// Plays the added clip of that name, if sound is on; a looped clip plays until sound is
        /// turned off.
        /// </summary>
        public void PlaySound(string name, bool loop = false)
        {
            AudioClip clip;
            if (!SoundEnabled || !sounds.TryGetValue(name, out clip))
                return;
            if (loop)
            {
                audioSource.clip = clip;
                audioSource.loop = true;
                audioSource.Play();
            }
            else
            {
                audioSource.PlayOneShot(clip);
            }
        }

        public void AddSounds(List<AudioClip> clips)
        {
            if (clips == null)
                return;
            foreach (var clip in clips)
            {
                if (clip != null)
                    sounds[clip.name] = clip;
            }
        }

        public void RemoveSounds(List<AudioClip> clips)
        {
            if (clips == null)
                return;
            foreach (var clip in clips)
            {
                if (clip != null)
                    sounds.Remove(clip.name);
            }
        }

        public void ToggleSound()
        {
            SetSoundEnabled(!SoundEnabled);
        }

        public void ToggleMusic()
        {
            SetMusicEnabled(!MusicEnabled);
        }

        public void SetSoundEnabled(bool enabled)
        {
            PlayerPrefs.SetInt("sound_enabled", enabled ? 1 : 0);
            if (!enabled)
            {
                // 关闭音效时停掉循环中的音效
                audioSource.Stop();
            }
        }

        /// <summary>
        /// Saves the music setting (the scripts play no music track of their own).
        /// </summary>
        public void SetMusicEnabled(bool enabled)
        {
            PlayerPrefs.SetInt("music_enabled", enabled ? 1 : 0);
        }
    }
}
