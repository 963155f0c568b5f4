/*
 * Plays a one-shot shader animation: Glimmer starts it, and each frame Update advances a timer and
 * passes its progress to the material until totalTime passes.
 */
using UnityEngine;

namespace ZalmeRa
{
    public class GlimmerHighlight : MonoBehaviour
    {
        private bool glimmering = false;
        private float currentTime = 0f;
        public float totalTime;
        public float restartDelay;

        void Update()
        {
            if (glimmering)
            {
                currentTime += Time.smoothDeltaTime;
                gameObject.GetComponent<Renderer>().material.SetFloat("_AnimationTime", LairMaths.Percentage(currentTime, totalTime) * 1.5f - 0.25f);

                if (currentTime > totalTime)
                {
                    // Resetting the timer lets the next Glimmer call start from the beginning.
                    glimmering = false;
                    currentTime = 0f;
                }
            }
        }

        public void Glimmer()
        {
            // A call during a running glimmer is ignored, so the glimmer neither restarts nor
            // lengthens.
            if (!glimmering)
            {
                glimmering = true;
            }
        }
    }
}
