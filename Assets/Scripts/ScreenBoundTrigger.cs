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

	void OnTriggerExit(Collider other) {

		Sliceable live = null;
		live = other.GetComponent<Sliceable>();
		if ((live != null) && ExitFirst) {
			live.PassedThroughBoundsTrigger = true;
		}
	}

	void OnTriggerEnter(Collider other) {

		Sliceable live = null;
		live = other.GetComponent<Sliceable>();
		if (live != null) {
			if (ExitFirst) {
				if (live.PassedThroughBoundsTrigger) {
					// don't count bones against the bonus so it doesn't penalize getting the bones from super slices!
					if (!live.IsBone) {
						_scoreManager.ResetMultiplier();
						live.GoneOffScreen();
					}
				} 
			} else if (!live.IsBone) {
				_scoreManager.ResetMultiplier();
				live.GoneOffScreen();
			}
		}

	}

}
