using UnityEngine;

namespace SelbeRix.Utils
{
    /// <summary>
    /// Sound effects and background music. Clips load from Resources/Audios/&lt;name&gt;; a missing clip
    /// is skipped. There is no audio device here, so playing a clip means loading it and logging it.
    /// The mute states are kept in DataStorage (category "audio", keys "sound_mute" and
    /// "music_mute", "1" for muted), so they hold across restarts.
    /// </summary>
    public static class AudioUtils
    {
        private const string CATEG_AUDIO = "audio";
        private const string KEY_SOUND_MUTE = "sound_mute";
        private const string KEY_MUSIC_MUTE = "music_mute";

        private static float soundVolume = 1f;
        private static float musicVolume = 1f;

        public static void PlaySound(string name)
        {
            PlayOnSoundChannel(name, "sound");
        }

        /// <summary>A long one-shot effect; on the sound channel like PlaySound.</summary>
        public static void PlayLongSound(string name)
        {
            PlayOnSoundChannel(name, "long sound");
        }

        /// <summary>Replaces the background music.</summary>
        public static void PlayMusic(string name, bool loop)
        {
            PlayMusicFadein(name, loop, 0f);
        }

        /// <summary>Replaces the background music, fading it in over fadeTime seconds.</summary>
        public static void PlayMusicFadein(string name, bool loop, float fadeTime)
        {
            AudioClip clip = LoadClip(name);
            if (clip == null || IsMuted(KEY_MUSIC_MUTE))
                return;
            Debug.Log("[audio] music " + name + (loop ? " (loop)" : "") + " volume " + musicVolume
                + (fadeTime > 0f ? " fade in " + fadeTime + "s" : ""));
        }

        /// <summary>Mutes or unmutes the sound channel; tag names who asks ("game").</summary>
        public static void SetSoundMute(bool mute, string tag)
        {
            DataStorage.SetString(CATEG_AUDIO, KEY_SOUND_MUTE, mute ? "1" : "0", true);
            Debug.Log("[audio] sound " + (mute ? "muted" : "on") + " by " + tag);
        }

        public static void SetMusicMute(bool mute, string tag)
        {
            DataStorage.SetString(CATEG_AUDIO, KEY_MUSIC_MUTE, mute ? "1" : "0", true);
            Debug.Log("[audio] music " + (mute ? "muted" : "on") + " by " + tag);
        }

        /// <summary>Sound channel volume, 0..1.</summary>
        public static void SetSoundVolume(float volume)
        {
            soundVolume = volume;
        }

        /// <summary>Music channel volume, 0..1.</summary>
        public static void SetMusicVolume(float volume)
        {
            musicVolume = volume;
        }

        private static void PlayOnSoundChannel(string name, string kind)
        {
            AudioClip clip = LoadClip(name);
            if (clip == null || IsMuted(KEY_SOUND_MUTE))
                return;
            Debug.Log("[audio] " + kind + " " + name + " volume " + soundVolume);
        }

        private static AudioClip LoadClip(string name)
        {
            return Resources.Load<AudioClip>("Audios/" + name);
        }

        private static bool IsMuted(string key)
        {
            return DataStorage.GetInt(CATEG_AUDIO, key, 0) == 1;
        }
    }
}
