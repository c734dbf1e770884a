/*
 * Swaps a limb's skinned mesh by index, sets the bone flag on its Sliceable, and passes the same
 * change down a chain of linked modifiers. When its Sliceable is sliced and is not bone, it
 * switches to mesh 1 as flesh.
 */
using UnityEngine;

public class MeshModifier : MonoBehaviour {

	[SerializeField]private Sliceable _sliceAble;
	[SerializeField]private SkinnedMeshRenderer _renderer;
	[SerializeField]private Mesh[] _meshes;
    [SerializeField]
    private MeshModifier _linked;

	// Use this for initialization
	void Start () {

        if (_sliceAble != null)
        {
            _sliceAble.OnSliced += HandleOnSliced;
        }
	}

    void OnDestroy()
    {
        if (_sliceAble != null)
        {
            _sliceAble.OnSliced -= HandleOnSliced;
        }
    }

	void HandleOnSliced (Sliceable target)
	{
        if (!target.IsBone)
        {
            SetMesh(1, false);
        }
	}

    public void SetMesh(int index, bool isBone)
    {
        // Missing data or an out-of-range index skips the mesh swap but still updates the
        // Sliceable and the linked modifier.
        if (_meshes != null && _renderer != null && index >= 0 && index < _meshes.Length)
        {
            _renderer.sharedMesh = _meshes[index];
        }

        if (_sliceAble != null)
        {
            _sliceAble.IsBone = isBone;
            _sliceAble.FiletMode = false;
        }

        // Recurses through _linked, so the chain must not loop back on itself.
        if (_linked != null) _linked.SetMesh(index, isBone);
    }
}
