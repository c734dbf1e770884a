/*
 * Turns left mouse button presses into OnPDTouchDown, OnPDTouchUp and OnPDTouchLeave messages on
 * whatever object a camera ray hits. It remembers the pressed object so that a release elsewhere
 * can tell it the touch left.
 */
using UnityEngine;

public class PDTouchInput : MonoBehaviour {

    [SerializeField]
    private Camera _camera;
    
	GameObject _lastDown = null;
	
    // Use this for initialization
    void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {

		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = _camera.ScreenPointToRay(Input.mousePosition);
	        RaycastHit hit;

	        // The camera's culling mask doubles as the raycast layer mask, so only layers this
	        // camera draws can be touched.
	        if (Physics.Raycast(ray, out hit, Mathf.Infinity, _camera.cullingMask))
	        {
				_lastDown = hit.transform.gameObject;
	        	hit.transform.gameObject.SendMessage("OnPDTouchDown", SendMessageOptions.DontRequireReceiver);
	        }
		}
		else if (Input.GetMouseButtonUp(0))
		{
			Ray ray = _camera.ScreenPointToRay(Input.mousePosition);
	     	RaycastHit hit;

	        if (Physics.Raycast(ray, out hit, Mathf.Infinity, _camera.cullingMask))
	        {
				// When released over a different object, the pressed one gets Leave, and the
				// object under the pointer still gets Up even if it was never pressed.
				if (hit.transform.gameObject != _lastDown && _lastDown != null)
				{
					_lastDown.SendMessage("OnPDTouchLeave", SendMessageOptions.DontRequireReceiver);
                    _lastDown = null;
				}

	        	hit.transform.gameObject.SendMessage("OnPDTouchUp", SendMessageOptions.DontRequireReceiver);
	        }
	        else if (_lastDown != null)
	        {
	        	_lastDown.SendMessage("OnPDTouchLeave", SendMessageOptions.DontRequireReceiver);
					_lastDown = null;
	        }
		}

    }
}
