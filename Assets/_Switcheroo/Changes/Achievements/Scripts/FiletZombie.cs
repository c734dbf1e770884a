/*
 * Gives a zombie a chosen number of flesh limbs at random positions and makes all other limbs
 * bone. Each choice goes to that limb's MeshModifier, which also marks bone limbs. The FIND
 * context menu can fill the limb list from child objects.
 */
using UnityEngine;

public class FiletZombie : MonoBehaviour
{
    [SerializeField]
    private MeshModifier[] _limbs;
    private int _fleshMeshIndex = 0;
    private int _boneMeshIndex = 1;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetZombie(int fleshParts)
    {
        int[] meshIndex;
        int max = _limbs.Length;
        meshIndex = new int[_limbs.Length];

        // Clamping keeps the retry loop below from spinning forever once every limb is flesh.
        if (fleshParts > max) fleshParts = max;

        // Set all parts to bone
        for (int i = 0; i < max; i++)
        {
            meshIndex[i] = _boneMeshIndex;
        }

        // Randomize flesh parts
        int index;
        for (int i = 0; i < fleshParts; i++)
        {
            // Draws again until it hits a limb that is still bone, so exactly fleshParts distinct
            // limbs become flesh, e.g. 3 of 11.
            index = Random.Range(0, max);
            while (meshIndex[index] == _fleshMeshIndex)
            {
                index = Random.Range(0, max);
            }
            meshIndex[index] = _fleshMeshIndex;
        }

        // Update meshes and slicers
        for (int i = 0; i < max; i++)
        {
            _limbs[i].SetMesh(meshIndex[i], meshIndex[i] == _boneMeshIndex);
        }
    }

    [ContextMenu("FIND")]
    private void GetMeshModifiers()
    {
        _limbs = GetComponentsInChildren<MeshModifier>();
    }
}
