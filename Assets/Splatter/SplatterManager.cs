/*
 * Global entry point for blood splats: RequestSplat can be called statically from anywhere. Each
 * frame, the running instance forwards the oldest queued position to a randomly chosen SplatPool.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixrito.PixelBlood;

public class SplatterManager : MonoBehaviour
{
    enum STATES
    {
        LIMBO,
        RUNNING
    }

    public static SplatterManager Instance;

    #region attributes
    [SerializeField]
    private Camera _camera;
    [SerializeField]
    private SplatPool[] _splats;

    [SerializeField]
    private BloodBlitter[] _bloodBlitter;

    /// <summary>
    /// The queue is static, so it is shared and outlives this component; requests wait until an
    /// instance handles them.
    /// </summary>
    private static List<Vector3> _splatRequest =  new List<Vector3>();

    STATES _state;
    #endregion

    #region game's functions
    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        switch (_state)
        {
            case STATES.LIMBO:
                _state = STATES.RUNNING;
                break;

            case STATES.RUNNING:
                HandleSplatRequest();
                break;
        }
    }

    public static void RequestSplat(Vector3 pos)
    {
        _splatRequest.Add(pos);
    }

    #endregion

    #region other stuff
    void HandleSplatRequest()
    {
        if(_splatRequest.Count > 0)
        {
            // Integer Random.Range excludes the upper bound, so any index in _splats can be
            // picked.
            _splats[UnityEngine.Random.Range(0, _splats.Length)].RequestSplat(_splatRequest[0]);
            _splatRequest.RemoveAt(0);
        }
    }
    #endregion
}
