/*
 * On start, picks one random material index and applies it to every renderer in every material
 * set, so all sets show matching variants.
 */
using UnityEngine;


public class RandomizeMaterial : MonoBehaviour
{
    [System.Serializable]
    private class MaterialSet
    {
        [SerializeField]
        private Material[] _materials;

        [SerializeField]
        private Renderer[] _renderers;

        public void SetMaterial(int materialIndex)
        {

            Material mat = _materials[materialIndex];
            for (int i = 0; i < _renderers.Length; i++)
            {
                _renderers[i].sharedMaterial = mat;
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
            // Gives 0 to 2, because the int maximum is exclusive, so each set needs at least three
            // materials.
            int random = Random.Range(0, 3);
            int i;
            for (i = 0; i < count; i++)
            {
                _sets[i].SetMaterial(random);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
