/*
 * Static per-session slice counters and per-level targets, eleven entries each, indexed by the
 * Sliceable.BODY_PART value. LevelManager sets the targets and resets the counts on load.
 * IncreaseStat increments a count and raises OnStatsChanged, and IsTargetReached reports whether
 * every count meets its target.
 */
using UnityEngine;

namespace ZombieSlicerNinjaCraft
{
    public class SliceStats
    {
        public static System.Action OnStatsChanged = null;

        public static int[] Targets = new int[11];
        public static int[] SessionStats = new int[11];

        public static void SetTargets(LevelDefinition level)
        {
            Targets[0] = level.Heads;
            Targets[1] = level.LeftUpperArms;
            Targets[2] = level.LeftLowerArms;
            Targets[3] = level.RightUpperArms;
            Targets[4] = level.RightLowerArms;
            Targets[5] = level.LeftUpperLegs;
            Targets[6] = level.LeftLowerLegs;
            Targets[7] = level.RightUpperLegs;
            Targets[8] = level.RightLowerLegs;
            Targets[9] = level.Torsos;
            Targets[10] = level.Pelvises;
        }

        public static void ResetSessionStats()
        {
            for (int i = 0; i < SessionStats.Length; i++)
            {
                SessionStats[i] = 0;
            }
        }

        public static void IncreaseStat(Sliceable.BODY_PART bodyPart)
        {
                // The enum value is the array index, so BODY_PART values must stay within 0 to 10
                // and follow the same order as SetTargets.
                SessionStats[(int)bodyPart]++;

                if (OnStatsChanged != null) OnStatsChanged();
        }

        public static bool IsTargetReached()
        {
            bool reached = true;
            // Stops at the first part still below its target; a part with a zero target always
            // counts as reached, since counts only grow from zero.
            for (int i = 0; i < Targets.Length && reached; i++)
            {
                if (SessionStats[i] < Targets[i]) reached = false;
            }
            return reached;
        }
    }
}
