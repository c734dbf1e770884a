/*
 * On start, with probability ChanceForGoldenLimb, picks one child GoldenLimb at random, prepares
 * it and gives it the hit and miss prefabs; _limb stays -1 when none is chosen.
 */
using UnityEngine;

public class GoldenLimbs : MonoBehaviour
{
    [SerializeField]
    private GoldenLimb[] _limbs;

    [SerializeField]
    private GameObject _hitPrefab;
    [SerializeField]
    private GameObject _missPrefab;

    public float ChanceForGoldenLimb = 0.5f;
    [SerializeField]
    private int _limb = -1;

    // Use this for initialization
    void Start()
    {
        _limbs = GetComponentsInChildren<GoldenLimb>(true);
        _limb = -1;

        if (_limbs != null && _limbs.Length > 0)
        {
            if (Random.Range(0f, 1f) < ChanceForGoldenLimb)
            {
                _limb = Random.Range(0, _limbs.Length);
                _limbs[_limb].Prepare();
                _limbs[_limb].HitPrefab = _hitPrefab;
                _limbs[_limb].MissPrefab = _missPrefab;
            }
        }
    }

    [ContextMenu("POP")]
    public void PopLimb()
    {
        // Works only after Start has picked a limb, since _limb is -1 otherwise; Pop does not use
        // its argument.
        _limbs[_limb].Pop(null);
    }
}
