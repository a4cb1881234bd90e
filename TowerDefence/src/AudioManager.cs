using UnityEngine;

namespace TowerDefence
{
    /// <summary>
    /// Plays the game's one-shot sounds where they happen.
    /// </summary>
    public class AudioManager
    {
        public static void Play(AudioClip clip, Vector3 position)
        {
            AudioSource.PlayClipAtPoint(clip, position);
        }
    }
}
