/*
 * Recycles a fixed set of splatter prefab instances. RequestSplat queues positions, and each frame
 * one queued position goes to the next pool slot in round-robin order. That slot gets random
 * jitter, scale and drag, and its Splat is shown. The pool is built on the first Update, so
 * earlier requests wait in the queue.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SplatPool : MonoBehaviour
{
    enum STATES
    {
        LIMBO,
        RUNNING
    }

    #region attributes
    [SerializeField]
    private GameObject _splatterPrefab;
    private GameObject[] _pool;
    private Rigidbody[] _poolBodies;
    private Splat[] _poolSplat;

    private int _currentPoolIndex;

    public float MinDrag = 20;
    public float MaxDrag = 40;
    public int MaxSplats = 10;
    public float RandomPosRadius = 0.1f;
    public float OffsetZ = 1;
    public float ScaleMin = 1;
    public float ScaleMax = 2;
    #endregion

    STATES _state;

    private List<Vector3> _splatRequest =  new List<Vector3>();

    #region game's functions
    

    void Start()
    {
        
    }

    void Update()
    {
        switch(_state)
        {
            case STATES.LIMBO:
                InitializePool();
                _state = STATES.RUNNING;
                break;

            case STATES.RUNNING:
                HandleSplatRequest();
                break;
        }
    }

    
    #endregion

    #region other stuff
    void InitializePool()
    {
        _pool = new GameObject[MaxSplats];
        _poolBodies = new Rigidbody[MaxSplats];
        _poolSplat = new Splat[MaxSplats];
        for (int i = 0; i < MaxSplats; i++)
        {
            _pool[i] = Instantiate(_splatterPrefab, Vector3.zero, Quaternion.identity);
            _pool[i].transform.parent = gameObject.transform;
            _poolBodies[i] = _pool[i].GetComponentInChildren<Rigidbody>();
            _poolSplat[i] = _pool[i].GetComponentInChildren<Splat>();
        }

        // Starts at -1 so the first request takes slot 0.
        _currentPoolIndex = -1;
    }

    public void RequestSplat(Vector3 pos)
    {
        _splatRequest.Add(pos);
    }

    void HandleSplatRequest()
    {
        if(_splatRequest.Count > 0)
        {
            _currentPoolIndex++;
            // Wrap-around reuses the oldest slot; with MaxSplats 10, the eleventh request
            // overwrites slot 0. MaxSplats must be at least 1.
            if(_currentPoolIndex >= MaxSplats)
            {
                _currentPoolIndex = 0;
            }

            // The body is kinematic while it is moved and rescaled. It is then released with a new
            // drag between MinDrag and MaxDrag, so it falls again from the new spot.
            _poolBodies[_currentPoolIndex].isKinematic = true;

            Vector3 pos = _splatRequest[0];
            // Jitter is up to ±RandomPosRadius in x and y, and OffsetZ shifts it along z.
            pos.x += UnityEngine.Random.Range(-RandomPosRadius, RandomPosRadius);
            pos.y += UnityEngine.Random.Range(-RandomPosRadius, RandomPosRadius);
            pos.z += OffsetZ;

            float scale = UnityEngine.Random.Range(ScaleMin, ScaleMax);
            
            _pool[_currentPoolIndex].transform.position = pos;

            _pool[_currentPoolIndex].transform.localScale = new Vector3( scale, scale, scale);

            _poolBodies[_currentPoolIndex].drag = UnityEngine.Random.Range(MinDrag, MaxDrag);

            _poolBodies[_currentPoolIndex].isKinematic = false;

            _poolSplat[_currentPoolIndex].ShowSplat();

            // Only one request is handled per frame, oldest first.
            _splatRequest.RemoveAt(0);


        }
    }

    #endregion
}
