/*
 * Tracks a run's score, a growing multiplier and a displayed count that catches up to the score.
 * AddScore scales each gain by the current multiplier and then raises it, ReduceMultiplier and
 * ResetMultiplier lower it, and Reset keeps the best score before clearing the run. The owner must
 * call CustomUpdate each frame for the displayed count to move.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZalmeRa
{
    public class ScoreManager : MonoBehaviour
    {
        public int score;
        public int highestScore;
        public float animatedScore;

        [HideInInspector]
        public float multiplier;
        [HideInInspector]
        public float highestMultiplier;

        private Dictionary<string, int> highscores = new Dictionary<string, int>();
        private Dictionary<string, long> bestTimes = new Dictionary<string, long>();

        public void CustomUpdate()
        {
            if (animatedScore < score)
            {
                // Steps at least one point per call, or the remaining gap times the frame time,
                // so large gaps close fast and small ones finish. It can overshoot score by under
                // one point.
                animatedScore += Mathf.Max(1f, (score - animatedScore) * Time.smoothDeltaTime);
            }
        }

        public void Reset()
        {
            // The best score only grows, and it is updated here rather than as the score rises.
            if (score > highestScore)
            {
                highestScore = score;
            }
            score = 0;
            animatedScore = 0;
            multiplier = 1f;
        }

        public void AddScore(int score, float multiplierGain)
        {
            // The multiplier from before this call applies, and the product is truncated: a gain
            // of 15 at 1.5 adds 22.
            this.score += (int)(score * multiplier);
            multiplier += multiplierGain;

            // The peak survives Reset, unlike multiplier.
            if (multiplier > highestMultiplier)
            {
                highestMultiplier = multiplier;
            }
        }

        public void AddScore(int score)
        {
            AddScore(score, 0);
        }

        /// <summary>
        /// The value is a factor, not a percent, so 0.5 halves the multiplier.
        /// </summary>
        public void ReduceMultiplier(float newPercentage)
        {
            multiplier *= newPercentage;
        }

        public void ResetMultiplier()
        {
            multiplier = 1f;
        }

        public void ReportScores(string sectorName)
        {
            int oldHighScore;
            // Logs a warning if the sector has no recorded best.
            if (!highscores.TryGetValue(sectorName, out oldHighScore))
            {
                Debug.LogWarning("Couldn't find current best highscore!!");
            }
        }
    }
}
