/*
 * Sliceable power-up that randomly becomes a blade-saw or bullet-time pickup when woken, then
 * launches with an impulse. If sliced while active, it plays a sound and a hit effect, calls the
 * matching TheGame activation and dies. Touching a layer 9 collider kills it without the bonus.
 */
using UnityEngine;

public class SpawnablePowerUp : SpawnableObject, Ixrito.RightSlice.ISliceable
{
    enum TYPE
    {
        BLADE_SAW,
        BULLET_TIME,
    }

    TYPE _type;

    [SerializeField]
    float _minPush = 1;
    [SerializeField]
    float _maxPush = 1;
    [SerializeField]
    float _minPushX = 1;
    [SerializeField]
    float _maxPushX = 1;

    [SerializeField]
    Mesh[] _meshes;
    [SerializeField]
    MeshFilter _meshFilter;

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

    float _forceFactor = 1.6f;
    float _drag = 1.1f;

    [SerializeField]
    Rigidbody _body;
    [SerializeField]
    Collider _collider;

    [SerializeField]
    GameObject _hitPrefab;
    bool _die;
    TheGame _game;

    public void Slice(Vector3 nearStart, Vector3 nearEnd, Vector3 farStart, Vector3 farEnd)
    {
        // Only sets a flag, which is read solely by OnUpdate, and OnUpdate runs only in the
        // SPAWNED state.
        _die = true;
    }

    protected override void Sleep()
    {
        _collider.enabled = false;
        _body.isKinematic = true;
        // Resets to the parent's origin while sleeping, so the next launch starts from there.
        transform.localPosition = Vector3.zero;

        base.Sleep();
    }

    protected override void Wake()
    {
        // Integer Random.Range excludes the max, so r is 0 or 1, and _meshes needs at least two
        // entries.
        int r = Random.Range(0, 2);
        switch(r)
        {
            case 0:
                _type = TYPE.BLADE_SAW;
                _meshFilter.sharedMesh = _meshes[0];
                break;
            case 1:
                _type = TYPE.BULLET_TIME;
                _meshFilter.sharedMesh = _meshes[1];
                break;
        }

        // Clears leftover motion before physics is re-enabled.
        _body.angularVelocity = Vector3.zero;
        _body.velocity = Vector3.zero;
        _body.drag = _drag;
        _body.isKinematic = false;
        _body.useGravity = true;

        base.Wake();
    }

    protected override void GetUp()
    {
        // Impulse ranges are scaled by _forceFactor 1.6: with _minPushX 1 and _maxPushX 2, x lies
        // between 1.6 and 3.2. z is 0, so the launch stays in its plane.
        _body.AddForceAtPosition(new Vector3(UnityEngine.Random.Range(_minPushX * _forceFactor, _maxPushX * _forceFactor),
                                            UnityEngine.Random.Range(_minPush * _forceFactor, _maxPush * _forceFactor),
                                            0),
                                            transform.position, ForceMode.Impulse);
        _collider.enabled = true;

        base.GetUp();
    }

    protected override void Init()
    {
        // Looks up the scene object named TheGame once, on the first Update.
        _game = GameObject.Find("TheGame").GetComponent<TheGame>();
        base.Init();
    }


 

    protected override void OnUpdate()
    {
        if (_die)
        {
            _die = false;
            SoundManager.Play(SoundManager.SOUND.POWER_PICKUP);
            if (_hitPrefab != null)
            {
                Instantiate(_hitPrefab, transform.position, Quaternion.identity);
            }
            switch (_type)
            {
                case TYPE.BLADE_SAW:
                    _game.ActivateWideBlade();
                    break;
                case TYPE.BULLET_TIME:
                    _game.ActivateSlowMo();
                    break;
            }
            // Disabling the collider stops further hits before Die's event is processed on a later
            // frame.
            _collider.enabled = false;
            Die();
        }
    }
  
    void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.layer == 9)
        {
            Die();
        }
    }
}
