/*
 * Shows the remaining slice requirements on a model zombie. Each body part's renderer and number
 * label use the same index as SliceStats, and parts that still need slices turn black and show how
 * many remain. Lower arms and legs also recolour the matching hand or foot. ClearZombie restores
 * the original look, and MoveToHud sends the model to Mover target 1.
 */
using UnityEngine;
using Ixrito.Tools.Motion;

namespace ZombieSlicerNinjaCraft
{
    public class SliceStatsZombie : MonoBehaviour
    {
        /// <summary>
        /// Needs one renderer per body part in BODY_PART order, with the same length as _slicerText
        /// and SliceStats.Targets, since the loops index these arrays together.
        /// </summary>
        [SerializeField]
        private Renderer[] _renderers;

        [SerializeField]
        private Material _originalMaterial;
        [SerializeField]
        private Material _blackMaterial;

        [SerializeField]
        private TextMesh[] _slicerText;
        [SerializeField]
        private Renderer _leftHand;
        [SerializeField]
        private Renderer _rightHand;
        [SerializeField]
        private Renderer _leftFoot;
        [SerializeField]
        private Renderer _rightFoot;

        [SerializeField]
        private Mover _mover;

        [ContextMenu("Get renderers")]
        void GetRenderers()
        {
            _renderers = GetComponentsInChildren<SkinnedMeshRenderer>();
        }

        public void MoveToHud()
        {
            _mover.SetTarget(1);
            _mover.GoToTarget();
        }

        public void ClearZombie()
        {
            for (int i = 0; i < _renderers.Length; i++)
            {
                _renderers[i].sharedMaterial = _originalMaterial;
                // The label array is indexed by renderer count, so it needs at least as many
                // entries as _renderers.
                _slicerText[i].text = string.Empty;
            }

            _leftHand.sharedMaterial = _originalMaterial;
            _rightHand.sharedMaterial = _originalMaterial;
            _leftFoot.sharedMaterial = _originalMaterial;
            _rightFoot.sharedMaterial = _originalMaterial;
        }

        public void SetPartNumbers()
        {
            int number;
            for (int i = 0; i < SliceStats.Targets.Length; i++)
            {
                // Remaining count: a target of 3 with 1 sliced shows 2. Met or exceeded targets
                // show no number and keep the original material.
                number = SliceStats.Targets[i] - SliceStats.SessionStats[i];
                if (number <= 0)
                {
                    _slicerText[i].text = string.Empty;
                    _renderers[i].sharedMaterial = _originalMaterial;
                    // Casting the index back to BODY_PART lets SetHandsFeet pick the hand or foot
                    // attached to that part; its switch ignores other parts.
                    SetHandsFeet((Sliceable.BODY_PART)i, _originalMaterial);
                }
                else
                {
                    _renderers[i].sharedMaterial = _blackMaterial;
                    SetHandsFeet((Sliceable.BODY_PART)i, _blackMaterial);
                    _slicerText[i].text = number.ToString();
                }
            }

        }

        private void SetHandsFeet(Sliceable.BODY_PART part, Material mat)
        {
            switch (part)
            {
                case Sliceable.BODY_PART.LEFT_LOWER_ARM:
                    _leftHand.sharedMaterial = mat;
                    break;
                case Sliceable.BODY_PART.RIGHT_LOWER_ARM:
                    _rightHand.sharedMaterial = mat;
                    break;
                case Sliceable.BODY_PART.LEFT_LOWER_LEG:
                    _leftFoot.sharedMaterial = mat;
                    break;
                case Sliceable.BODY_PART.RIGHT_LOWER_LEG:
                    _rightFoot.sharedMaterial = mat;
                    break;
            }
        }
    }
}
