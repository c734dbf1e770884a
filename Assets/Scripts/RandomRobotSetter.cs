/*
 * Defines a RobotConfig asset that holds one mesh per body part and per Top/Bottom piece, plus a
 * component that picks one config at random on Start and copies its meshes onto a robot. Whole
 * parts go onto SkinnedMeshRenderers, and Top/Bottom pieces go onto MeshFilters of the same names.
 * The hand and foot meshes are also copied onto four separate Sliced MeshFilters. Nothing is set
 * if Robots is null or empty.
 */
using UnityEngine;

namespace ZombieSlicerNinjaCraft
{
    /// <summary>
    /// Adds a "RobotSlicer/Robot" entry to Unity's asset creation menu; new assets are named
    /// "Robot".
    /// </summary>
    [CreateAssetMenu(fileName = "Robot", menuName = "RobotSlicer/Robot", order = 1)]
    public class RobotConfig : ScriptableObject
    {
        /// <summary>
        /// Whole-part meshes, copied onto the SkinnedMeshRenderer fields of the same name.
        /// </summary>
        public Mesh Head;
        public Mesh LeftFoot;
        public Mesh LeftHand;
        public Mesh LeftLowerArm;
        public Mesh LeftLowerLeg;
        public Mesh LeftUpperArm;
        public Mesh LeftUpperLeg;
        public Mesh Pelvis;
        public Mesh RightFoot;
        public Mesh RightHand;
        public Mesh RightLowerArm;
        public Mesh RightLowerLeg;
        public Mesh RightUpperArm;
        public Mesh RightUpperLeg;
        public Mesh Torso;
        /// <summary>
        /// Top/Bottom meshes, copied onto the MeshFilter fields of the same name.
        /// </summary>
        public Mesh HeadBottom;
        public Mesh HeadTop;
        public Mesh LeftLowerArmBottom;
        public Mesh LeftLowerArmTop;
        public Mesh LeftLowerLegBottom;
        public Mesh LeftLowerLegTop;
        public Mesh LeftUpperArmBottom;
        public Mesh LeftUpperArmTop;
        public Mesh LeftUpperLegBottom;
        public Mesh LeftUpperLegTop;
        public Mesh PelvisBottom;
        public Mesh PelvisTop;
        public Mesh RightLowerArmBottom;
        public Mesh RightLowerArmTop;
        public Mesh RightLowerLegBottom;
        public Mesh RightLowerLegTop;
        public Mesh RightUpperArmBottom;
        public Mesh RightUpperArmTop;
        public Mesh RightUpperLegBottom;
        public Mesh RightUpperLegTop;
        public Mesh TorsoBottom;
        public Mesh TorsoTop;
    }

    public class RandomRobotSetter : MonoBehaviour
    {
        /// <summary>
        /// Pool of configs; one is picked at random on Start.
        /// </summary>
        public RobotConfig[] Robots;

        /// <summary>
        /// Receive the whole-part meshes; Set uses every field without a null check, so all must be
        /// assigned in the inspector.
        /// </summary>
        public SkinnedMeshRenderer Head;
        public SkinnedMeshRenderer LeftFoot;
        public SkinnedMeshRenderer LeftHand;
        public SkinnedMeshRenderer LeftLowerArm;
        public SkinnedMeshRenderer LeftLowerLeg;
        public SkinnedMeshRenderer LeftUpperArm;
        public SkinnedMeshRenderer LeftUpperLeg;
        public SkinnedMeshRenderer Pelvis;
        public SkinnedMeshRenderer RightFoot;
        public SkinnedMeshRenderer RightHand;
        public SkinnedMeshRenderer RightLowerArm;
        public SkinnedMeshRenderer RightLowerLeg;
        public SkinnedMeshRenderer RightUpperArm;
        public SkinnedMeshRenderer RightUpperLeg;
        public SkinnedMeshRenderer Torso;

        /// <summary>
        /// Receive the Top/Bottom meshes; like the renderers, each must be assigned.
        /// </summary>
        public MeshFilter HeadBottom;
        public MeshFilter HeadTop;
        public MeshFilter LeftLowerArmBottom;
        public MeshFilter LeftLowerArmTop;
        public MeshFilter LeftLowerLegBottom;
        public MeshFilter LeftLowerLegTop;
        public MeshFilter LeftUpperArmBottom;
        public MeshFilter LeftUpperArmTop;
        public MeshFilter LeftUpperLegBottom;
        public MeshFilter LeftUpperLegTop;
        public MeshFilter PelvisBottom;
        public MeshFilter PelvisTop;
        public MeshFilter RightLowerArmBottom;
        public MeshFilter RightLowerArmTop;
        public MeshFilter RightLowerLegBottom;
        public MeshFilter RightLowerLegTop;
        public MeshFilter RightUpperArmBottom;
        public MeshFilter RightUpperArmTop;
        public MeshFilter RightUpperLegBottom;
        public MeshFilter RightUpperLegTop;
        public MeshFilter TorsoBottom;
        public MeshFilter TorsoTop;

        /// <summary>
        /// These four get the same hand and foot meshes as the skinned parts, not separate assets.
        /// </summary>
        public MeshFilter SlicedLeftHand;
        public MeshFilter SlicedRightHand;
        public MeshFilter SlicedLeftFoot;
        public MeshFilter SlicedRightFoot;

        private void Start()
        {
            if(Robots != null && Robots.Length > 0)
            {
                // The integer Random.Range excludes its upper bound, so with 3 configs the index
                // is 0, 1 or 2.
                Set(Robots[Random.Range(0,Robots.Length)]);
            }
        }

        /// <summary>
        /// sharedMesh points at the config's mesh asset without making a copy; a null mesh in the
        /// config leaves that part empty.
        /// </summary>
        private void Set(RobotConfig config)
        {
            Head.sharedMesh = config.Head;
            LeftFoot.sharedMesh = config.LeftFoot;
            LeftHand.sharedMesh = config.LeftHand;
            LeftLowerArm.sharedMesh = config.LeftLowerArm;
            LeftLowerLeg.sharedMesh = config.LeftLowerLeg;
            LeftUpperArm.sharedMesh = config.LeftUpperArm;
            LeftUpperLeg.sharedMesh = config.LeftUpperLeg;
            Pelvis.sharedMesh = config.Pelvis;
            RightFoot.sharedMesh = config.RightFoot;
            RightHand.sharedMesh = config.RightHand;
            RightLowerArm.sharedMesh = config.RightLowerArm;
            RightLowerLeg.sharedMesh = config.RightLowerLeg;
            RightUpperArm.sharedMesh = config.RightUpperArm;
            RightUpperLeg.sharedMesh = config.RightUpperLeg;
            Torso.sharedMesh = config.Torso;

            HeadBottom.sharedMesh = config.HeadBottom;
            HeadTop.sharedMesh = config.HeadTop;
            LeftLowerArmBottom.sharedMesh = config.LeftLowerArmBottom;
            LeftLowerArmTop.sharedMesh = config.LeftLowerArmTop;
            LeftLowerLegBottom.sharedMesh = config.LeftLowerLegBottom;
            LeftLowerLegTop.sharedMesh = config.LeftLowerLegTop;
            LeftUpperArmBottom.sharedMesh = config.LeftUpperArmBottom;
            LeftUpperArmTop.sharedMesh = config.LeftUpperArmTop;
            LeftUpperLegBottom.sharedMesh = config.LeftUpperLegBottom;
            LeftUpperLegTop.sharedMesh = config.LeftUpperLegTop;
            PelvisBottom.sharedMesh = config.PelvisBottom;
            PelvisTop.sharedMesh = config.PelvisTop;
            RightLowerArmBottom.sharedMesh = config.RightLowerArmBottom;
            RightLowerArmTop.sharedMesh = config.RightLowerArmTop;
            RightLowerLegBottom.sharedMesh = config.RightLowerLegBottom;
            RightLowerLegTop.sharedMesh = config.RightLowerLegTop;
            RightUpperArmBottom.sharedMesh = config.RightUpperArmBottom;
            RightUpperArmTop.sharedMesh = config.RightUpperArmTop;
            RightUpperLegBottom.sharedMesh = config.RightUpperLegBottom;
            RightUpperLegTop.sharedMesh = config.RightUpperLegTop;
            TorsoBottom.sharedMesh = config.TorsoBottom;
            TorsoTop.sharedMesh = config.TorsoTop;

            // Reuses the whole hand and foot meshes for the sliced pieces.
            SlicedLeftHand.sharedMesh = config.LeftHand;
            SlicedRightHand.sharedMesh = config.RightHand;
            SlicedLeftFoot.sharedMesh = config.LeftFoot;
            SlicedRightFoot.sharedMesh = config.RightFoot;
        }
    }
}
