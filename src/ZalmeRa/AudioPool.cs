/*
 * Plays clips through a set of child AudioSources that only grows. PlayClip reuses the first
 * source in sources that is not playing, or else creates a child GameObject with a new source. It
 * then sets that source's position, its clip by index into audioClips and its pitch, and starts
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZalmeRa
{
    public class AudioPool : MonoBehaviour
    {
        public AudioClip[] audioClips;
        public float randomPitchDeviationMin;
        public float randomPitchDeviationMax;

        public List<AudioSource> sources = new List<AudioSource>();

        // Takes a free source or adds one; a negative pitch means 1 plus a random deviation.
        public void PlayClip(Vector3 position, int clipIndex, float delay, float pitch)
        {
            AudioSource source = sources.Find(pooled => !pooled.isPlaying);
            if (source == null)
            {
                GameObject child = new GameObject("Pooled Audio Source");
                child.transform.SetParent(transform);
                source = child.AddComponent<AudioSource>();
                sources.Add(source);
            }

            source.transform.position = position;
            source.clip = audioClips[clipIndex];
            // With deviations -0.1 and 0.1 and pitch -1, the source plays at a pitch between 0.9
            // and 1.1.
            source.pitch = pitch < 0f ? 1f + Random.Range(randomPitchDeviationMin, randomPitchDeviationMax) : pitch;
            source.PlayDelayed(delay);
        }
    }
}
