/*
 * Registers itself as the shared instance and plays sound effects through a pool, setting that
 * clip's pitch range first.
 */
using UnityEngine;
using ZalmeRa;

namespace Laircraft
{
	public class AudioDatabase : MonoBehaviour 
	{
		public static AudioDatabase Instance;
		// sound effect pool
		public AudioPool soundEffectPool;

		public AudioClip[] clips;

		public float[] minPitchDeviations;
		public float[] maxPitchDeviations;

		void Start()
		{
			Instance = this;

			soundEffectPool.audioClips = clips;
		}

		public void PlayClip(SoundEffectType clip, Vector3 position)
		{
			// The enum value indexes clips and both pitch arrays in parallel, so all three need an
			// entry for it.
			soundEffectPool.randomPitchDeviationMin = minPitchDeviations[(int)clip];
			soundEffectPool.randomPitchDeviationMax = maxPitchDeviations[(int)clip];

			soundEffectPool.PlayClip(position, (int)clip, 0, -1f);
		}
	}
}
