/*
 * On start, picks one random variant index. For each material set, it replaces any child renderer
 * material that equals the set's first entry with the chosen variant and leaves other materials
 * unchanged.
 */
using UnityEngine;

public class RandomizeZombieMaterial : MonoBehaviour
{
    [System.Serializable]
    private class MaterialSet
    {
        [SerializeField]
        private Material[] _materials;

        public void SetMaterial(int materialIndex, Renderer[] renderers)
        {

            Material mat = _materials[materialIndex];
            // Entry 0 is the material to look for, so a draw of 0 leaves matching renderers
            // unchanged.
            Material original = _materials[0];

            for (int i = 0; i < renderers.Length; i++)
            {
                if (renderers[i].sharedMaterial == original)
                    renderers[i].sharedMaterial = mat;
            }
        }
    }

    [SerializeField]
    private MaterialSet[] _sets;


    // Use this for initialization
    void Start()
    {
        int count = _sets.Length;
        if (count > 0)
        {
            // Gives 0 to 2, so every set needs at least three materials.
            int random = Random.Range(0, 3);
            // Passing true includes inactive children, so hidden parts are recoloured too.
            Renderer[] renderers = GetComponentsInChildren<Renderer>(true);

            int i;
            for (i = 0; i < count; i++)
            {
                _sets[i].SetMaterial(random,renderers);
            }
        }
    }
}
