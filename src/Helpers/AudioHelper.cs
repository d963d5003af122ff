/*
 * Each public play method passes its inspector-assigned clip to Play, so every effect runs through
 * one AudioSource; other scripts reach them through Instance, set in Awake.
 */
using UnityEngine;

namespace Helpers
{
    /// <summary>
    /// Plays the game's short sounds, one at a time, on a single source.
    /// </summary>
    public class AudioHelper : MonoBehaviour
    {
        /// <summary>
        /// Holds the most recently awakened AudioHelper and is null until one has woken.
        /// </summary>
        public static AudioHelper Instance { get; private set; }

        [SerializeField] private AudioSource _audioSource;
        [SerializeField] private AudioClip _rowSound;
        [SerializeField] private AudioClip _checkpointPassSound;
        [SerializeField] private AudioClip _buyBtnSound;
        [SerializeField] private AudioClip _catchFishSound;
        [SerializeField] private AudioClip _collectCoinSound;
        [SerializeField] private AudioClip _celebrationSound;
        [SerializeField] private AudioClip _rewardSound;

        private void Awake()
        {
            Instance = this;
        }

        public void PlayRowSound() => Play(_rowSound);

        public void PlayCheckpointPassSound() => Play(_checkpointPassSound);

        public void PlayBuyBtnSound() => Play(_buyBtnSound);

        public void PlayCatchFishSound() => Play(_catchFishSound);

        public void PlayCollectCoinSound() => Play(_collectCoinSound);

        public void PlayCelebraionSound() => Play(_celebrationSound);

        public void PlayRevardSound() => Play(_rewardSound);

        public void StopSoundsSource()
        {
            // Stops whichever effect was started last, since all of them share this source.
            _audioSource.Stop();
        }

        private void Play(AudioClip clip)
        {
            // Play restarts the shared source with the new clip, so any sound still playing is cut
            // off, e.g. a coin sound right after a row sound ends the row sound.
            _audioSource.clip = clip;
            _audioSource.Play();
        }
    }
}
