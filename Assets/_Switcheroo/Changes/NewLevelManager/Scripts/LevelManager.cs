/*
 * Loads the level asset for the static CurrentLevel, after clearing session slice counts and
 * logging the load to Firebase and Unity analytics. It then publishes the level's boss flag and
 * slice targets through static state.
 */
using UnityEngine;
using Firebase.Analytics;

namespace ZombieSlicerNinjaCraft
{
    public class LevelManager : MonoBehaviour
    {
        public static int CurrentLevel = 0;
        private static LevelDefinition _level;
        public static bool IsBossLevel;

        public static void LoadCurrentLevel()
        {
            SliceStats.ResetSessionStats();

            FirebaseAnalytics.LogEvent("load_level","level",CurrentLevel);
            UnityEngine.Analytics.Analytics.CustomEvent("load_level"+CurrentLevel);

            // Levels above 99 reuse the level 99 asset; otherwise the number is zero-padded to
            // four digits, so level 7 loads Levels/Level0007.
            if (CurrentLevel > 99)
            {
                _level = Resources.Load<LevelDefinition>("Levels/Level0099");
            }
            else _level = Resources.Load<LevelDefinition>("Levels/Level"+CurrentLevel.ToString("D4"));
            IsBossLevel = _level.Boss;
            SliceStats.SetTargets(_level);
        }
    }
}
