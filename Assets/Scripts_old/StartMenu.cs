/*
 * Start menu wiring: listens for OnUp from its PDTouch buttons to start the game through the
 * loading scene or to toggle sound. It keeps the sound toggle in step with the saved setting.
 * _start is required; the other buttons are optional.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartMenu : MonoBehaviour {

    public string StartButtonScene;

    [SerializeField]
    PDTouch _start;
   
   	[SerializeField]
    PDTouch _sound;

	[SerializeField]
	Toggle _soundToggle;
   
   	[SerializeField]
    PDTouch _highScore;

	// Use this for initialization
	void Start () {
		_start.OnUp += OnStart;

		if (_sound != null)
		{
			_sound.OnUp += OnSound;
		}

		if (_highScore != null)
		{
			_highScore.OnUp += OnHighScore;
		}

		if (_soundToggle != null)
		{
			_soundToggle.SetOn(PDSound.IsSoundOn());
		}
	}

	void OnDestroy()
	{
		_start.OnUp -= OnStart;

		if (_sound != null)
		{
			_sound.OnUp -= OnSound;
		}

		if (_highScore != null)
		{
			_highScore.OnUp -= OnHighScore;
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

	void OnStart()
	{
		Debug.Log("START");

        // Loading reads these statics: a one-second delay, no ad, then StartButtonScene.
        Loading.Delay = 1;
        Loading.ShowAd = false;

        Loading.LevelToLoad = StartButtonScene;
        SceneManager.LoadScene("loading");
	}

	void OnSound()
	{
		Debug.Log("TOGGLE_SOUND");

		// Needs _soundToggle assigned whenever _sound is.
		_soundToggle.SetOn(PDSound.ToggleSound());
	}

	void OnHighScore()
	{
		Debug.Log("HIGHSCORE");
	}
}
