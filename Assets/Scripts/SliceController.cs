/*
 * Extends Slicer with input-driven visuals. After the base Update, a two-state switch places a
 * spinning blade under the held mouse button or first touch and hides it on release. Each slice
 * event nudges _nudge opposite the slice direction and plays the slash effect. Slicer's sound
 * hooks turn a repeating slice sound on and off, and it replays once a second on unscaled time.
 */
using Ixrito.RightSlice;
using UnityEngine;

public class SliceController : Slicer {

	private enum STATE {
		BLADE_HIDDEN
		,BLADE_SHOWN
	}


	[SerializeField]
	private Camera _bladeCamera;
	[SerializeField]
	private GameObject _spinningBlade;
	[SerializeField]
	private SlashEffectManager _slashEffect;
	[SerializeField]
	private Nudge _nudge;


	private bool _runningOnTouchDevice = false;
	private bool _showBlade = false;
	private bool _hideBlade = false;
	private bool _repeatSliceSound = false;
	private float _timeToRepeatSliceSound;
	private float _sliceSoundRepeatDelay = 1f;
	private STATE _state = STATE.BLADE_HIDDEN;


	private void HandleOnSliced(ISliceable target, Vector3 start, Vector3 end) {
		if (_nudge != null) {
			if (ZombieSlicerNinjaCraft.LevelManager.IsBossLevel) {
				// Boss levels push a thousand times harder than normal ones.
				_nudge.Push(-(end-start)*1000f);
			} else {
				_nudge.Push(-(end-start));
			}
		}
		if (_slashEffect != null) {
			_slashEffect.Slash(end,start,end);
		}
	}

	void OnDestroy() {
		OnSliced -= HandleOnSliced;
	}

	void Start () {
		// Touch input is read only when no mouse is present and touch is supported.
		_runningOnTouchDevice = !Input.mousePresent && Input.touchSupported;

		Initialize();

		OnSliced += HandleOnSliced;
	}
	
	// Update is called once per frame
	void Update () {
		base.Update();

		Vector3 pos = Vector3.zero;

		if (_spinningBlade != null) {
			// The blade defaults to hiding each frame, and only a held press with Radius of at
			// least 0.25 clears that.
			_hideBlade = true;
			if (Radius >= 0.25f) {
				if (!_runningOnTouchDevice) {
					if (Input.GetMouseButton(0)) {
						pos = Input.mousePosition;
						_showBlade = true;
						_hideBlade = false;
					}
				} else {
					if (Input.touchCount > 0) {
						pos = Input.GetTouch(0).position;
						_showBlade = true;
						_hideBlade = false;
					}
				}
			}

			switch (_state) {
				case STATE.BLADE_HIDDEN:
					if (_showBlade) {
						_showBlade = false;
						_hideBlade = false;
						// Depth is the camera-to-blade distance on z, so ScreenToWorldPoint keeps
						// the blade at its current depth.
						pos.z = (_spinningBlade.transform.position.z - _bladeCamera.transform.position.z);
						_spinningBlade.transform.position = _bladeCamera.ScreenToWorldPoint(pos);
						_spinningBlade.SetActive(true);
						_state = STATE.BLADE_SHOWN;
					}
					break;
				case STATE.BLADE_SHOWN:
					if (_hideBlade) {
						_hideBlade = false;
						_showBlade = false;
						_spinningBlade.SetActive(false);
						_state = STATE.BLADE_HIDDEN;
					} else {
						pos.z = (_spinningBlade.transform.position.z - _bladeCamera.transform.position.z);
						_spinningBlade.transform.position = _bladeCamera.ScreenToWorldPoint(pos);
					}
					break;

			}
		}



		if (_repeatSliceSound) {
			if (Time.unscaledTime >= _timeToRepeatSliceSound) {
				SoundManager.Play(SoundManager.SOUND.SLICE);
				_timeToRepeatSliceSound =  Time.unscaledTime + _sliceSoundRepeatDelay;
			}
		}
	} 


	protected override void PlaySliceSound() {
		_repeatSliceSound = true;
		// Setting the time to now makes the next Update play the sound at once.
		_timeToRepeatSliceSound = Time.unscaledTime;
	}

	protected override void PlayHitSound() {
		SoundManager.Play(SoundManager.SOUND.LIMB_HIT);
	}

	protected override void StopSliceSound() {
		_repeatSliceSound = false;
	}

}
