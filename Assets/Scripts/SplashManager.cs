/*
 * Runs the splash screen as a state machine stepped each frame. The first frame hooks up the skip
 * and login buttons and the authentication callback, then the screen holds for a second. With
 * auto-login it authenticates at once; otherwise it shows the buttons and waits. Login leads to
 * authentication, and either a finished authentication or skip leads to loading _levelToLoad. The
 * callbacks only set flags, which Update reads and clears.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashManager : MonoBehaviour {

	private enum STATE {
		LIMBO
		,STARTING_AUTHENTICATION
		,HOLDING
		,AUTHENTICATING
		,INITIALIZING_LOAD
		,LOADING
		,IDLE
	}


	[SerializeField]
	private STATE _state = STATE.LIMBO;
	private float _timeToGo;

	[SerializeField]
	private Authenticate _auth;

	[SerializeField]
	private Text _loading;
	[SerializeField]
	private Text _authenticating;

	[SerializeField]
	private PDTouch _skpButton;
	[SerializeField]
	private PDTouch _loginButton;
	
	private bool _authDone;
	private bool _login;
	private bool _skip;
	private float _holdTime = 1.0f;
	[SerializeField]
	private string _levelToLoad = "MainMenu";

	void Start() {
		Application.targetFrameRate = 60;
	}
	void Update() {
		switch (_state) {
			case STATE.LIMBO:
				_timeToGo = Time.timeSinceLevelLoad + _holdTime;
				_skpButton.OnUp += OnSkip;
				_loginButton.OnUp += OnLogin;
				_auth.OnDone += OnAuthDone;
				_state = STATE.HOLDING;
				break;
			case STATE.HOLDING:
				if (Time.timeSinceLevelLoad >= _timeToGo) {
					if (Authenticate.AutoLogin) {
						_authenticating.enabled = true;
						_loginButton.gameObject.SetActive(false);
						_skpButton.gameObject.SetActive(false);
						// The flag is cleared before Go so only a completion from this attempt
						// moves on.
						_authDone = false;
						_auth.Go();
						_state = STATE.AUTHENTICATING;
					} else {
						_skpButton.gameObject.SetActive(true);
						_loginButton.gameObject.SetActive(true);
						_state = STATE.IDLE;
					}
				}
				break;
			case STATE.IDLE:
				// Login is checked first, so if both buttons fire in the same frame, login wins.
				if (_login) {
					_login = false;
					_authenticating.enabled = true;
					_loginButton.gameObject.SetActive(false);
					_skpButton.gameObject.SetActive(false);
					_state = STATE.STARTING_AUTHENTICATION;
				} else if (_skip) {
					_skip = false;
					_loading.enabled = true;
					_authenticating.enabled = false;
					_loginButton.gameObject.SetActive(false);
					_skpButton.gameObject.SetActive(false);
					_state = STATE.INITIALIZING_LOAD;
				}
				break;
			case STATE.STARTING_AUTHENTICATION:
				// Authentication starts one frame after the buttons are hidden.
				_auth.Go();
				_state = STATE.AUTHENTICATING;
				break;
			case STATE.AUTHENTICATING:
				if (_authDone) {
					_authDone = false;
					_authenticating.enabled = false;
					_loading.enabled = true;
					_state = STATE.INITIALIZING_LOAD;
				}
				break;
			case STATE.INITIALIZING_LOAD:
				// Loading happens once, because the LOADING state has no case and later frames do
				// nothing.
				_auth.OnDone -= OnAuthDone;
				SceneManager.LoadScene(_levelToLoad);
				_state = STATE.LOADING;
				break;
		}
	}

	void OnAuthDone() {
		_authDone = true;
	}
	void OnSkip() {
		_skip = true;
	}
	void OnLogin() {
		_login = true;
	}
}
