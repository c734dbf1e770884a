using UnityEngine;

public class ScreenBoundTrigger : MonoBehaviour {

	[SerializeField]
	private ScoreManager _scoreManager;
	public bool ExitFirst;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// With ExitFirst, an entry counts as going off screen only after the object has already left
	/// this trigger once.
	/// </summary>
	void OnTriggerExit(Collider other) {

		Sliceable sliceable = other.GetComponent<Sliceable>();
		if ((sliceable != null) && ExitFirst) {
			sliceable.PassedThroughBoundsTrigger = true;
		}
	}

	void OnTriggerEnter(Collider other) {

		Sliceable sliceable = other.GetComponent<Sliceable>();
		// Counting an escape resets the score multiplier. Bones are never counted.
		if (sliceable != null) {
			if (ExitFirst) {
				if (sliceable.PassedThroughBoundsTrigger) {
					// don't count bones against the bonus so it doesn't penalize getting the bones from super slices!
					if (!sliceable.IsBone) {
						_scoreManager.ResetMultiplier();
						sliceable.GoneOffScreen();
					}
				} 
			} else if (!sliceable.IsBone) {
				_scoreManager.ResetMultiplier();
				sliceable.GoneOffScreen();
			}
		}

	}

}
