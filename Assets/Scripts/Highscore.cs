/*
 * Serializable record pairing a score with a player name for Unity serialization.
 */
using UnityEngine;

namespace MelsaNo.Highscore
{
    [System.Serializable]
    public class Highscore
    {
        public int Score;
        public string Name;

        public Highscore(int score, string name)
        {
            Score = score;
            Name = name;
        }
    }
}
