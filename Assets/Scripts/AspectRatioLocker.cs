/*
 * Letterboxes or pillarboxes the assigned camera once, at Start. It shrinks and centres the
 * camera's normalized viewport rect so the visible area keeps the
 * DesiredAspectWidth:DesiredAspectHeight ratio. Window size changes made afterwards are not
 * reapplied.
 */
using UnityEngine;

public class AspectRatioLocker : MonoBehaviour {

    [SerializeField]
    Camera _camera;

    public int DesiredAspectWidth;
    public int DesiredAspectHeight;

    bool _changeAspectRatio;


	void Start() 
    {
        Lock();
	}

    void Update()
    {

    }

    void Lock()
    {
        // The desired aspect ratio
        float targetaspect = (float)DesiredAspectWidth / (float)DesiredAspectHeight;

        // Determine the game window's current aspect ratio
        float windowaspect = (float)Screen.width / (float)Screen.height;

        // Current viewport height should be scaled by this amount
        float scaleheight = 1.0f / Screen.width;
        float scalewidth = 1.0f / Screen.height;

        // This is an exact float comparison; when the ratios match, the camera rect is left as it
        // is.
        _changeAspectRatio = (windowaspect != targetaspect);
        if(_changeAspectRatio)
        {
            scaleheight = windowaspect / targetaspect;
            scalewidth = targetaspect / windowaspect;
            // Example: a 16:9 target (1.78) in a 4:3 window (1.33) gives scaleheight 0.75 and
            // scalewidth 1.33. The view keeps full width, uses 0.75 of the height and sits 0.125
            // from the bottom.
            if (scaleheight < scalewidth)
            {
                _camera.rect = new Rect(0, (1.0f - scaleheight) / 2.0f, 1.0f, scaleheight);
            }
            else
            {
                _camera.rect = new Rect((1.0f - scalewidth) / 2.0f, 0, scalewidth, 1.0f);
            }
        }

    }
}
