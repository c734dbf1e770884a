using UnityEngine;

namespace ZombieSlicerNinjaCraft
{
    /// <summary>
    /// Holds a list of level assets assigned in the Inspector.
    /// </summary>
    public class LevelMenu : MonoBehaviour
    {

        [SerializeField]
        private LevelDefinition[] _levels;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
        }
    }
}
