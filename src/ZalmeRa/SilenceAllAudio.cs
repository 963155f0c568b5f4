/*
 * Mutes all audio at once by zeroing the listener volume on Awake.
 */
using UnityEngine;

namespace ZalmeRa
{
    public class SilenceAllAudio : MonoBehaviour
    {
        void Awake()
        {
            AudioListener.volume = 0f;
        }
    }
}
