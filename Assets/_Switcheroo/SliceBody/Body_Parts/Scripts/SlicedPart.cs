using UnityEngine;

public class SlicedPart : MonoBehaviour
{
	private enum STATE
	{
		HIDDEN,
		FLYING_APART
	}

	// 0: top half, 1: bottom half
	[SerializeField]
	private Renderer[] _halves = new Renderer[2];

	public float Speed = 1;

	private Vector3 _apart;
	private bool _show;
	private STATE _state;

	public void SetRenderer(Renderer renderer, int index)
	{
		_halves[index] = renderer;
	}

	// The halves part across the cut's direction.
	public void Show(Vector3 cut)
	{
		_apart = new Vector3(-cut.y, cut.x, 0);
		_show = true;
	}

	void Update()
	{
		switch (_state) {
		case STATE.HIDDEN:
			if (_show) {
				_show = false;
				for (int i = 0; i < _halves.Length; i++) {
					if (_halves[i] != null) {
						_halves[i].enabled = true;
					}
				}
				_state = STATE.FLYING_APART;
			}
			break;
		case STATE.FLYING_APART:
			if (_halves[0] != null) {
				_halves[0].transform.Translate(_apart * (Speed * Time.deltaTime), Space.World);
			}
			if (_halves[1] != null) {
				_halves[1].transform.Translate(-_apart * (Speed * Time.deltaTime), Space.World);
			}
			break;
		}
	}
}
