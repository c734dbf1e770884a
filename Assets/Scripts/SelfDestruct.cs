/*
 * Destroys its GameObject LifespanInSeconds after its first Update, timed either on unscaled time,
 * which Time.timeScale does not affect, or on time since level load.
 */
using UnityEngine;

public class SelfDestruct : MonoBehaviour {

	private enum STATE {
		LIMBO
		,ALIVE
		,DEAD
	}
	public float LifespanInSeconds = 1.0f;
	public bool IgnoreTimeScale;
	float _timeToDie;
	STATE _state = STATE.LIMBO;

	// Update is called once per frame
	void Update () {
		switch (_state) {
			case STATE.LIMBO:
				if (IgnoreTimeScale) {
					_timeToDie = Time.unscaledTime + LifespanInSeconds;
				} else {
					_timeToDie = Time.timeSinceLevelLoad + LifespanInSeconds;
				}
			// The deadline is fixed on the first frame, so the lifespan counts from then rather
			// than from creation.
			_state = STATE.ALIVE;
				break;
			case STATE.ALIVE:
				if (IgnoreTimeScale) {
					if (Time.unscaledTime >= _timeToDie) {
						_state = STATE.DEAD;
						Destroy(this.gameObject);
					}
				} else {
					if (Time.timeSinceLevelLoad >= _timeToDie) {
						_state = STATE.DEAD;
						Destroy(this.gameObject);
					}
				}
				break;
			case STATE.DEAD:
				break;
		}
	}
}
