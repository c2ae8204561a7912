using UnityEngine;

namespace CyveTix.Game
{
    /// <summary>
    /// Plays the scene's sound effects. The SoundPlayer that woke last is used; while none is
    /// alive (its scene unloaded, or none was ever added), PlaySound does nothing.
    /// </summary>
    public class SoundPlayer : MonoBehaviour
    {
        private static SoundPlayer instance;

        public AudioClip[] clips;

        private AudioSource audioSource;

        void Awake()
        {
            instance = this;
            audioSource = GetComponent<AudioSource>();
            if (audioSource == null)
            {
                audioSource = gameObject.AddComponent<AudioSource>();
            }
        }

        public static void PlaySound(int index, float volume)
        {
            if (instance != null && instance.clips != null && index >= 0 && index < instance.clips.Length)
            {
                PlaySound(instance.clips[index], volume);
            }
        }

        /// <summary>
        /// Plays the first clip whose name matches exactly.
        /// </summary>
        public static void PlaySound(string name, float volume)
        {
            if (instance != null && instance.clips != null)
            {
                foreach (AudioClip clip in instance.clips)
                {
                    if (clip != null && string.Equals(clip.name, name))
                    {
                        PlaySound(clip, volume);
                        return;
                    }
                }
            }
        }

        public static void PlaySound(AudioClip clip, float volume)
        {
            if (instance != null && clip != null)
            {
                instance.audioSource.PlayOneShot(clip, volume);
            }
        }
    }
}
