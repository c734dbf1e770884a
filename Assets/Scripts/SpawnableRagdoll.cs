/*
 * Spawnable that builds a fresh ragdoll instance as a child when woken, then launches the root
 * rigidbody with a random impulse and spin. One physics step later it hands the root's motion to
 * the ragdoll's limb rigidbodies. Sleep disables the root collider and freezes the root body.
 */
using UnityEngine;

public class SpawnableRagdoll : SpawnableObject
{
    public RandomRangeCacheFloat MyRandom;

    public static float ForceFactor = 1.6f;
    public static float Drag = 1.1f;

    [SerializeField]
    float _minPush = 1;
    [SerializeField]
    float _maxPush = 1;
    [SerializeField]
    float _minPushX = 1;
    [SerializeField]
    float _maxPushX = 1;

    [SerializeField]
    float _maxTorque = 1;

    public float MaxPushX
    {
        get { return _maxPushX; }
        set { _maxPushX = value; }
    }

    public float MinPushX
    {
        get { return _minPushX; }
        set { _minPushX = value; }
    }

    [SerializeField]
    GameObject _ragdollPrefab;
    GameObject _ragdollInstance;

    bool _enableRagdoll;
    bool _nextTime;
    protected Rigidbody _body;
    Collider _collider;
    protected Rigidbody[] _bodies;

    protected float _drag = 1.1f;
    protected float _forceFactor = 1.6f;

    protected override void Init()
    {
        _body = GetComponent<Rigidbody>();
        _collider = GetComponent<Collider>();
        base.Init();
    }

    /// <summary>
    /// Destroys the previous ragdoll so each wake uses a new one.
    /// </summary>
    protected void KillRagdoll()
    {
        if (_ragdollInstance != null)
        {
            Destroy(_ragdollInstance);
            _ragdollInstance = null;
        }
    }

    protected override void Wake()
    {
        _enableRagdoll = false;
        KillRagdoll();

        _ragdollInstance = Instantiate(_ragdollPrefab, transform.position, transform.rotation);
        _ragdollInstance.transform.parent = transform;
        _body.isKinematic = false;
        _body.useGravity = true;
        _body.angularVelocity = Vector3.zero;
        _body.velocity = Vector3.zero;

        // Collects rigidbodies from the new instance only.
        _bodies = _ragdollInstance.GetComponentsInChildren<Rigidbody>();

        base.Wake();
    }

    protected override void GetUp()
    {

        // The vertical push comes from MyRandom.Value() scaled by _forceFactor. The horizontal
        // push is uniform between _minPushX and _maxPushX times 1.6.
        _body.AddForceAtPosition(new Vector3(UnityEngine.Random.Range(_minPushX * _forceFactor, _maxPushX * _forceFactor),
                                            MyRandom.Value()*_forceFactor,
                                            0),
                                            transform.position, ForceMode.Impulse);
        // Spin about z ranges over ±_maxTorque*_forceFactor/5; with _maxTorque 5 that is ±1.6.
        _body.AddTorque(new Vector3(0, 0, UnityEngine.Random.Range(-_maxTorque * _forceFactor/5, _maxTorque * _forceFactor/5)), ForceMode.Impulse);
        _collider.enabled = true;

        _enableRagdoll = true;
        _nextTime = true;
        base.GetUp();
    }

    protected override void Sleep()
    {
        _collider.enabled = false;
        _body.isKinematic = true;

        base.Sleep();
    }

    void FixedUpdate()
    {
        if (_enableRagdoll)
        {
            // The first FixedUpdate after GetUp is skipped so the impulse has been simulated and
            // _body.velocity reflects it before it is copied.
            if(_nextTime)
            {
                _nextTime = false;
                return;
            }
            _enableRagdoll = false;

            for (int i = 0; i < _bodies.Length; i++)
            {
                if (_bodies[i] != null)
                {
                    if (_body != null)
                    {
                        if (_bodies[i] != _body)
                        {
                            // Only children whose GameObject name starts with 'B' are released.
                            // They take the drag and the root's current linear and angular
                            // velocity, so the ragdoll continues the launch motion.
                            if (_bodies[i].gameObject.name[0].Equals('B'))
                            {
                                _bodies[i].drag = _drag;
                                _bodies[i].isKinematic = false;
                                _bodies[i].useGravity = true;
                                _bodies[i].velocity = _body.velocity;
                                _bodies[i].angularVelocity = _body.angularVelocity;
                            }
                        }
                    }
                }
            }
        }
    }
}
