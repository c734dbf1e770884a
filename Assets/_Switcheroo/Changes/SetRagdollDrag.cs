using UnityEngine;

public class SetRagdollDrag : MonoBehaviour
{
    public float Drag;
    public float ForceFactor = 1;
    public float SliceForce = 7;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Copied every frame, so Inspector edits during play apply immediately.
        SpawnableRagdoll.Drag = this.Drag;
        SpawnableRagdoll.ForceFactor = this.ForceFactor;
        SpawnZombie.SliceForce = this.SliceForce;
    }
}
