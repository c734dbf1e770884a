/*
 * Turns four border objects so they lie along the camera's frustum edges, recomputing only when
 * the aspect ratio or vertical field of view changes. Start records each border's initial Euler
 * angles so the axes not driven here keep their scene values.
 */
using UnityEngine;


public class CameraAspectRatioScanner : MonoBehaviour
{
    [SerializeField]
    private Camera      _camera;

    [SerializeField]
    private Transform   _cameraBorderLeft;
    [SerializeField]
    private Transform   _cameraBorderRight;
    [SerializeField]
    private Transform _cameraBorderTop;
    [SerializeField]
    private Transform _cameraBorderBottom;

    public float AspectRatio;
    public float FieldOfView;

    public float Angle;

    Vector3 _LeftBorderRotation;
    Vector3 _RightBorderRotation;
    Vector3 _TopBorderRotation;
    Vector3 _BottomBorderRotation;

    // Use this for initialization
    void Start()
    {
        if ( _cameraBorderLeft != null )
            _LeftBorderRotation = _cameraBorderLeft.rotation.eulerAngles;

        if ( _cameraBorderRight != null )
            _RightBorderRotation = _cameraBorderRight.rotation.eulerAngles;

        if ( _cameraBorderBottom != null )
            _BottomBorderRotation = _cameraBorderBottom.rotation.eulerAngles;

        if ( _cameraBorderTop != null )
            _TopBorderRotation = _cameraBorderTop.rotation.eulerAngles;
    }

    // Update is called once per frame
    void Update()
    {
        // AspectRatio and FieldOfView double as the cached previous values compared each frame.
        if ( AspectRatio != _camera.aspect || FieldOfView != _camera.fieldOfView )
        {
            FieldOfView = _camera.fieldOfView;
            AspectRatio = _camera.aspect;

            // Horizontal half-angle from the vertical field of view, atan(aspect · tan(fov/2)) in
            // degrees; e.g. fov 60 and aspect 16/9 give atan(1.7778 · 0.5774) ≈ 45.7 degrees.
            Angle = Mathf.Atan( AspectRatio * Mathf.Tan( FieldOfView * Mathf.PI / 360.0f ) ) * 180.0f / Mathf.PI;

            _LeftBorderRotation.y = -Angle;
            _RightBorderRotation.y = Angle;

            // Top and bottom use half the vertical field of view directly; a negative x rotation
            // tilts the top border upward.
            _TopBorderRotation.x = -_camera.fieldOfView / 2.0f;
            _BottomBorderRotation.x = _camera.fieldOfView / 2.0f;

            if ( _cameraBorderLeft != null )
                _cameraBorderLeft.rotation = Quaternion.Euler( _LeftBorderRotation );
            if ( _cameraBorderRight != null )
                _cameraBorderRight.rotation = Quaternion.Euler( _RightBorderRotation );
            if ( _cameraBorderBottom != null )
                _cameraBorderBottom.rotation = Quaternion.Euler( _BottomBorderRotation );
            if ( _cameraBorderTop != null )
                _cameraBorderTop.rotation = Quaternion.Euler( _TopBorderRotation );
        }
    }
}
