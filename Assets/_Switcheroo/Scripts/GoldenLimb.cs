/*
 * Turns a limb's child renderers into loose physics bonus pieces when the parent Sliceable is
 * sliced. Prepare adds a disabled box collider and a kinematic, gravity-free rigidbody to each
 * renderer's object, then subscribes Pop to OnSliced. Pop unsubscribes, shows the pieces, detaches
 * them so they fall, and makes each a BonusSliceable that carries the hit and miss prefabs.
 */
using UnityEngine;

public class GoldenLimb : MonoBehaviour
{
    private Rigidbody[] _bodies;
    private Renderer[] _renderers;
    private BoxCollider[] _colliders;


    public GameObject HitPrefab;
    public GameObject MissPrefab;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDestroy()
    {

    }

    public void Prepare()
    {
        // Passing true includes inactive children, so hidden pieces are prepared too.
        _renderers = GetComponentsInChildren<Renderer>(true);
        _colliders = new BoxCollider[_renderers.Length];
        _bodies = new Rigidbody[_renderers.Length];

        for (int i = 0; i < _renderers.Length; i++)
        {
            _colliders[i] = _renderers[i].gameObject.AddComponent<BoxCollider>();
            _colliders[i].enabled = false;
            _bodies[i] = _renderers[i].gameObject.AddComponent<Rigidbody>();
            _bodies[i].isKinematic = true;
            _bodies[i].useGravity = false;
            _bodies[i].drag = 10;
        }

        // Prepare must run before Pop, which uses the arrays filled here, and the parent object
        // must have a Sliceable.
        transform.parent.GetComponent<Sliceable>().OnSliced += Pop;
    }

    public void Pop(Sliceable target)
    {
        transform.parent.GetComponent<Sliceable>().OnSliced -= Pop;

        BonusSliceable bs;
        for (int i = 0; i < _renderers.Length; i++)
        {
            _renderers[i].enabled = true;
            _bodies[i].isKinematic = false;
            _bodies[i].useGravity = true;
            // Unparenting lets the pieces fall on their own instead of following the sliced body.
            _bodies[i].transform.parent = null;

            bs = _bodies[i].gameObject.AddComponent<BonusSliceable>();
            bs.HitPrefab = HitPrefab;
            bs.MissPrefab = MissPrefab;
        }
    }
}
