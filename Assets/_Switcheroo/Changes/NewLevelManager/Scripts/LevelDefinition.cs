/*
 * A level asset holding a required slice count for each body part, plus a boss flag.
 * SliceStats.SetTargets copies the counts into its target array in field order.
 */
using UnityEngine;

namespace ZombieSlicerNinjaCraft
{
    [CreateAssetMenu(fileName = "Level", menuName = "ZombieSlicer/Level", order = 1)]
    public class LevelDefinition : ScriptableObject
    {
        public int Heads;
        public int LeftUpperArms;
        public int LeftLowerArms;
        public int RightUpperArms;
        public int RightLowerArms;
        public int LeftUpperLegs;
        public int LeftLowerLegs;
        public int RightUpperLegs;
        public int RightLowerLegs;
        public int Torsos;
        public int Pelvises;
        public bool Boss;

        [ContextMenu("Set Random Values")]
        void SetRandomValues()
        {
            // Each count is drawn from 0 to Heads inclusive, since the int Random.Range excludes
            // its maximum, hence the +1. Heads is redrawn last, so every other field uses its old
            // value; e.g. Heads 4 gives values 0 to 4.
            LeftUpperArms = UnityEngine.Random.Range(0, Heads + 1);
            LeftLowerArms = UnityEngine.Random.Range(0, Heads + 1);
            RightUpperArms = UnityEngine.Random.Range(0, Heads + 1);
            RightLowerArms = UnityEngine.Random.Range(0, Heads + 1);
            LeftUpperLegs = UnityEngine.Random.Range(0, Heads + 1);
            LeftLowerLegs = UnityEngine.Random.Range(0, Heads + 1);
            RightUpperLegs = UnityEngine.Random.Range(0, Heads + 1);
            RightLowerLegs = UnityEngine.Random.Range(0, Heads + 1);
            Torsos = UnityEngine.Random.Range(0, Heads + 1);
            Pelvises = UnityEngine.Random.Range(0, Heads + 1);
            Heads = UnityEngine.Random.Range(0, Heads + 1);
        }
    }
}
