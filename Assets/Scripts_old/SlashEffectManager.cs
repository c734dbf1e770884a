/*
 * Shows a slash effect at the point of a cut, rotated to the cut's direction, and hides it after
 * TimeVisible seconds. Slash only stores the points and Update applies them; a new slash while
 * visible restarts the timer.
 */
using UnityEngine;

public class SlashEffectManager : MonoBehaviour {

	enum STATE
	{
		LIMBO,
		IDLE,
		VISIBLE
	};

	bool _set = false;
	Vector3 _start;
	Vector3 _end;
	Vector3 _center;
	Renderer _renderer;

	[SerializeField]
	ParticleSystem _slashParticles;

	float _timeToHide = 0.0f;
	public float TimeVisible = 0.5f;

	STATE _state = STATE.LIMBO;

	public void Slash(Vector3 center, Vector3 start, Vector3 end)
	{
		_set = true;
		_start = start;
		_end = end;
        _center = center;
	}

	// Update is called once per frame
	void Update () {
		
		switch(_state)
		{
			case STATE.LIMBO:
			{
				// The renderer is fetched and hidden on the first Update.
				_renderer = GetComponent<Renderer>();
				_renderer.enabled = false;
				_state = STATE.IDLE;
				break;
			}
			case STATE.IDLE:
			{
				if (_set)
				{
					_set = false;

					Relocate();

					_state = STATE.VISIBLE;
				}
				break;
			}
			case STATE.VISIBLE:
			{
				if (_set)
				{
					_set = false;
					Relocate();
				}
				else if (Time.unscaledTime >= _timeToHide)
				{
					_renderer.enabled = false;
					_state = STATE.IDLE;
				}
				break;
			}
		}
	}

	void Relocate()
	{
		float angle = Vector3.Angle(_start, _end);
		// Direction angle in degrees, minus 45. From (0,0) to (1,1) gives 45 − 45 = 0; straight up
		// gives 90 − 45 = 45.
		angle = Mathf.Atan2(_end.y - _start.y, _end.x - _start.x) * 180 / Mathf.PI;

		angle -= 45;

        // Moved 0.4 toward negative z from the cut's centre.
        _center.z -= 0.4f;

		transform.position = _center;
		transform.localRotation = Quaternion.identity;
		transform.Rotate(new Vector3(0, 0, 1), angle);

		_timeToHide = Time.unscaledTime + TimeVisible;
		_renderer.enabled = true;

		_slashParticles.Clear();
		_slashParticles.Play();
	}
}
