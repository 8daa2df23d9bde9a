/*
 * Plays each clip passed to PlayAudio as a one-shot on this object's own AudioSource, cached in
 * Awake, so clips can overlap.
 */
using UnityEngine;

namespace com.ixvoto.menu.common
{
    /// <summary>
    /// Plays short sound effects through its AudioSource.
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class SoundEffectPlayer : MonoBehaviour
    {
        private AudioSource audioSource;

        private void Awake()
        {
            audioSource = GetComponent<AudioSource>();
        }

        public void PlayAudio(AudioClip clip)
        {
            audioSource.PlayOneShot(clip);
        }
    }
}
