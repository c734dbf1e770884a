/*
 * Runs one game session as a state machine polled in Update: setup, an optional boss or level
 * intro, a countdown, play, and then either level completion or cooldown, game over, ad and retry
 * menu. Button and event handlers only raise flags, and the current state consumes them on a later
 * frame. ChangeState does the exit work for the pause menu and the entry work for each new state.
 * The static GameMode, set before the scene loads, chooses waves, flesh-part counts and
 * leaderboard.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using ZombieSlicerNinjaCraft;

public class TheGame : MonoBehaviour {
	/// <summary>
	/// Assigned in Start and cleared in OnDestroy, so it is null before Start and after
	/// destruction.
	/// </summary>
	public static TheGame Instance;
	public enum MODE {
		HIGHSCORE,
		SURGEON,
		LEVELS
	}
	/// <summary>
	/// Static, so the chosen mode carries across the scene reloads used for restart and next level.
	/// </summary>
	public static MODE GameMode = MODE.HIGHSCORE;

	[SerializeField] private AdManager _adManager;
	[SerializeField] private FloatTo _dontCutTheBones;
	[SerializeField] private SliceController[] _slicers;
	[SerializeField] private CountDown _countDown;
	[SerializeField] private AudioSource _musicSource;
	[SerializeField] public GameObject _hud;
	[SerializeField] private WaveManager _classicModeWaves;
	[SerializeField] private WaveManager _zenModeWaves;
	[SerializeField] private ScoreManager _scoreManager;
	[SerializeField] private GameObject _gameOverMessage;
	[SerializeField] private SliceStatsZombie _statsZombie;
	[SerializeField] private GameUIManager _uiManager;

	[SerializeField] private PDTouch _pauseButton;
	private bool _pause;

	[SerializeField] private GameObject _retryMenu;
	[SerializeField] private PDTouch _retryButton;
	private bool _retry;
	[SerializeField] private PDTouch _retryQuitButton;
	
	[SerializeField] private GameObject _pauseMenu;
	[SerializeField] private PDTouch _resumeButton;
	private bool _resume;
	[SerializeField] private PDTouch _restartButton;
	private bool _restart;
	[SerializeField] private PDTouch _mainMenuButton;
	private bool _quit;
	[SerializeField] private PDTouch _soundToggle;
	[SerializeField] private Toggle _sound;
	private bool _toggleSound;
	[SerializeField] private PDTouch _musicToggle;
	[SerializeField] private Toggle _music;
	private bool _toggleMusic;
	[SerializeField] private PDTouch _leaderboard;
	private bool _showLeaderboard;

	public int ZenTime = 120;
	private float _zenTimeLeft;
	[SerializeField] private TextMesh _timerText;
	
	[SerializeField] private SpawnSettings _powerUpSpawner;
	
	[SerializeField] private Boss _boss;
	
	public float GameCooldownTime = 3;
	public float GameOverDisplayTime = 3;
	private float _timeToGoToGameOver;
	private float _timeToGoToRetryMenu;
	private float _timeToContinue;
	
	private float _levelCompleteDisplayTime = 3;
	
	private bool _countDownDone;
	/// <summary>
	/// LOADING_NEXT_LEVEL has no case in Update, so entering it stops all further per-frame work.
	/// </summary>
	private enum STATE { INITIALIZING, PRE_WARM, PLAYING, GAME_COOLDOWN, GAME_OVER, SHOWING_AD, SHOWING_RETRY_MENU, SHOWING_PAUSE_MENU, SHOWING_TARGET_STATS, SHOWING_BOSS_INTRO, SHOWING_LEVEL_COMPLETE, LOADING_NEXT_LEVEL };
	private STATE _state;
	
	private bool _adDone;
	private bool _introDone;
	
	/// <summary>
	/// Lets UnHook skip unsubscribing when Hook never ran.
	/// </summary>
	private bool _hooked;
	
	private bool _activateSlowMo;
	private bool _slowMoOn;
	public float SlowMoTimeScale = 0.1f;
	public float SlowMoTime = 5;
	private float _timeToDeactivateSlowMo;
	[SerializeField] private FloatTo _slowMoMessage;
	[SerializeField] private TextMesh _slowMoTimer;
	
	/// <summary>
	/// Saved when pausing so that resuming restores slow motion instead of forcing normal speed.
	/// </summary>
	private float _beforePauseTimeScale;

	private bool _activateWideBlade;
	private bool _wideBladeOn;
	public float WideBladeTime = 5;
	private float _timeToDeactivateWideBlade;
	[SerializeField] private FloatTo _bladeMessage;
	[SerializeField] private TextMesh _bladeTimer;
	
	/// <summary>
	/// Only raises a flag; the effect starts on the next frame spent in PLAYING.
	/// </summary>
	public void ActivateWideBlade()
	{
		_activateWideBlade = true;
	}
	
	public void ActivateSlowMo()
	{
		_activateSlowMo = true;
	}

	void OnCountDownDone ()
	{
		_countDownDone = true;
	}
	
	/// <summary>
	/// The static SliceStats event must be removed again in UnHook, or it would keep a reference to
	/// this object after it is destroyed.
	/// </summary>
	private void Hook()
	{
		if (_adManager != null) {	
			_adManager.OnAdDone += OnAdDone;
		}
		_uiManager.OnLevelsIntroDone += HandlerLevelsIntroDone;
		SliceStats.OnStatsChanged += StatsChangedHandler;
		
		_hooked = true;
	}
	
	private void UnHook()
	{
		if (_hooked) {
			if (_adManager != null) {	
				_adManager.OnAdDone -= OnAdDone;
			}
			_uiManager.OnLevelsIntroDone -= HandlerLevelsIntroDone;
			SliceStats.OnStatsChanged -= StatsChangedHandler;
			
			_hooked = false;
		}
	}

	/// <summary>
	/// The scene's AdManager replaces the serialized one before Hook subscribes to it.
	/// </summary>
	void Start () 
	{
		Instance = this;
		_scoreManager.OnMultiplierIncreased += OnMultiplierIncreased;
		
		_adManager = FindObjectOfType<AdManager> ();
		
		_timerText.text = string.Empty;
		
		if (GameMode == MODE.SURGEON) {
			_powerUpSpawner.Automatic = false;
		}
		
		_uiManager.SetLevelNumber(0);
		
		Hook();
	}
	
	void OnDestroy() 
	{
		UnHook();
		
		Instance = null;
	}
	
	void Update ()
	{
		switch (_state) {
		// Runs once, on the first Update: it wires the buttons, seeds randomness and picks the
		// first real state.
		case STATE.INITIALIZING:
			_retryButton.OnUp += OnRetry;
			_retryQuitButton.OnUp += OnMainMenu;
			
			_pauseButton.OnUp += OnPause;
			_resumeButton.OnUp += OnResume;
			_restartButton.OnUp += OnRestart;
			_mainMenuButton.OnUp += OnMainMenu;
			if (_musicToggle != null) {
				_musicToggle.OnUp += OnToggleMusic;
			}
			_soundToggle.OnUp += OnToggleSound;
			_leaderboard.OnUp += OnShowLeaderboard;
			
			Random.InitState (System.Environment.TickCount);
			// Passes false only for LEVELS past level 1, the one case that differs in how the
			// score manager restarts.
			_scoreManager.Restart(GameMode != MODE.LEVELS || LevelManager.CurrentLevel == 1);
			
			_countDownDone = false;
			_countDown.OnDone += OnCountDownDone;
			
			if (GameMode == MODE.LEVELS) {
				_introDone = false;
				_uiManager.SetLevelNumber(LevelManager.CurrentLevel);
				LevelManager.LoadCurrentLevel();
				// Boss levels pause the slicers and wait for the boss intro; both intro kinds
				// report through HandlerLevelsIntroDone setting _introDone.
				if (LevelManager.IsBossLevel) {
					_boss.OnIntroDone += HandlerLevelsIntroDone;
					for (int i=0;i<_slicers.Length;++i) {
						_slicers[i].Paused = true;
					}
					_boss.gameObject.SetActive(true);
					ChangeState(STATE.SHOWING_BOSS_INTRO);
				} else {
					_uiManager.StartLevelsIntro();
					ChangeState(STATE.SHOWING_TARGET_STATS);
				}
			} else {
				_countDown.Go();
				ChangeState(STATE.PRE_WARM);
			}
			
			SoundManager.Play(SoundManager.SOUND.BACKGROUND);
			break;
		case STATE.SHOWING_BOSS_INTRO:
			if (_introDone) {
				for (int i=0;i<_slicers.Length;++i) {
					_slicers[i].Paused = false;
				}
				// Boss levels skip the countdown: setting the flag here lets PRE_WARM start play
				// on the next frame.
				_countDownDone = true;
				ChangeState(STATE.PRE_WARM);
			}
			break;
		case STATE.SHOWING_TARGET_STATS:
			if (_introDone) {
				_countDown.Go();
				ChangeState(STATE.PRE_WARM);
			}
			break;
		case STATE.PRE_WARM:
			if (_countDownDone) {
				_countDownDone = false;
				// Classic and non-boss levels use 16 flesh parts and the classic waves; surgeon
				// uses 3 and the zen waves; boss levels start no waves and only show the health
				// bar.
				if (GameMode == MODE.HIGHSCORE) {
					_scoreManager.FleshParts = 16;
					_classicModeWaves.Go();
				} else if (GameMode == MODE.LEVELS) {
					if (LevelManager.IsBossLevel) {
						_uiManager.ShowBossHealthBar(true);
					} else {
						_scoreManager.FleshParts = 16;
						_classicModeWaves.Go();
					}
				} else if (GameMode == MODE.SURGEON) {
					_scoreManager.FleshParts = 3;
					_zenModeWaves.Go();
				}
				
				_zenTimeLeft = ZenTime;

				ChangeState(STATE.PLAYING);
			}
			break;
		case STATE.PLAYING:
			// Scales fixedDeltaTime along with timeScale, 0.1/50 = 0.002 s, so physics keeps
			// stepping at the same rate per scaled second. The end time uses unscaled time, so
			// slow motion lasts SlowMoTime real seconds.
			if (_activateSlowMo) {
				_activateSlowMo = false;
				_slowMoTimer.gameObject.SetActive(true);
				_slowMoMessage.Go();
				_slowMoOn = true;
				_timeToDeactivateSlowMo = Time.unscaledTime+SlowMoTime;
				Time.timeScale = SlowMoTimeScale;
				Time.fixedDeltaTime = SlowMoTimeScale / 50.0f;
			}
			
			if (_slowMoOn) {
				if (Time.unscaledTime >= _timeToDeactivateSlowMo) {
					Time.timeScale = 1;
					_slowMoOn = false;
					Time.fixedDeltaTime = 0.02f;
					_slowMoTimer.gameObject.SetActive(false);
				} else {
					float remaining = _timeToDeactivateSlowMo-Time.unscaledTime;
					// Shows the remaining whole seconds as MM:SS; 75.4 seconds becomes 01:15.
					_slowMoTimer.text = string.Empty + (((int)remaining)/60).ToString("D2") + ":" + (((int)remaining)%60).ToString("D2");
				}
			}
			
			if (_activateWideBlade) {
				_activateWideBlade = false;
				_bladeMessage.Go();
				_bladeTimer.gameObject.SetActive(true);
				_wideBladeOn = true;
				_timeToDeactivateWideBlade = Time.unscaledTime+WideBladeTime;
				// Widens every slicer's radius from the normal 0.05 to 0.25 for WideBladeTime real
				// seconds.
				for (int i = 0;i < _slicers.Length;++i) {
					_slicers[i].Radius = 0.25f;
				}
			}
			
			if (_wideBladeOn) {
				if (Time.unscaledTime >= _timeToDeactivateWideBlade) {
					_bladeTimer.gameObject.SetActive(false);
					_wideBladeOn = false;
					for (int i = 0;i < _slicers.Length;++i) {
						_slicers[i].Radius = 0.05f;
					}
				} else {
					float remaining = _timeToDeactivateWideBlade-Time.unscaledTime;
					_bladeTimer.text = string.Empty + (((int)remaining)/60).ToString("D2") + ":" + (((int)remaining)%60).ToString("D2");
				}
			}

			if (GameMode == MODE.LEVELS)  {
				if (LevelManager.IsBossLevel) {
					_uiManager.SetBossHealthBar (_boss.Health, _boss.MaxHealth);
				}
				
				// The break leaves the switch, so on the frame the level is won the death and
				// pause checks are skipped.
				if (SliceStats.IsTargetReached() || (LevelManager.IsBossLevel && _boss.Health <= 0)) {
					_scoreManager.Invincible = true;
					_classicModeWaves.Stop();
					_zenModeWaves.Stop();
					_timeToContinue = Time.unscaledTime + _levelCompleteDisplayTime;
					_uiManager.ShowLevelComplete();
					ChangeState(STATE.SHOWING_LEVEL_COMPLETE);
					break;
				}
			}
			
			if (ScoreManager.Lives <= 0) {
				_classicModeWaves.Stop();
				_zenModeWaves.Stop();
				_gameOverMessage.SetActive(true);
				ChangeState(STATE.GAME_COOLDOWN);
			}
			
			else {
				// Escape pauses here, and the pause menu tests Escape again to resume; GetKeyDown
				// is true only on the frame of the press, so one press does not do both.
				if (_pause || Input.GetKeyDown(KeyCode.Escape)) {
					_pause = false;
					
					ChangeState(STATE.SHOWING_PAUSE_MENU);
				}
			}
			
			break;

		case STATE.SHOWING_LEVEL_COMPLETE:
			// Advances the static level counter and reloads through the loading scene. Setting
			// _state directly, not through ChangeState, parks the machine so this branch cannot
			// fire again before the load.
			if (Time.unscaledTime > _timeToContinue) {
				LevelManager.CurrentLevel++;
				Time.timeScale = 1;
				Loading.ShowAd = false;
				Loading.LevelToLoad = "game";
				_state = STATE.LOADING_NEXT_LEVEL;
				SceneManager.LoadScene("loading");
			}
			break;

		case STATE.SHOWING_PAUSE_MENU:
			// ChangeState's exit handling for the pause menu unpauses the slicers.
			if (_resume || Input.GetKeyDown(KeyCode.Escape)) {
				_resume = false;
				Time.timeScale = _beforePauseTimeScale;
				if (GameMode == MODE.HIGHSCORE || GameMode == MODE.LEVELS) {
					_classicModeWaves.Resume();
				} else if (GameMode == MODE.SURGEON) {
					_zenModeWaves.Resume();
				}
				
				_pauseMenu.SetActive(false);

				ChangeState(STATE.PLAYING);
			}
			
			else if (_toggleSound) {
				// The else-if chain handles at most one pause-menu action per frame; the others
				// stay flagged for later frames.
				_toggleSound = false;
				_sound.SetOn(PDSound.ToggleSound());
				SoundManager.SoundOn(PDSound.IsSoundOn());
				if (PDSound.IsSoundOn()) {
					SoundManager.Play(SoundManager.SOUND.BACKGROUND);
				}
			}
			
			else if (_toggleMusic) {
				_toggleMusic = false;
				if (PDSound.ToggleMusic()) {
					_music.SetOn(true);
					_musicSource.volume = 1;
				} else {
					_music.SetOn(false);
					_musicSource.volume = 0;
				}
			}
			
			else if (_restart) {
				// Restarting in LEVELS always goes back to level 1.
				_restart = false;
				Time.timeScale = 1;
				Loading.ShowAd = false;
				Loading.LevelToLoad = "game";
				if (GameMode == MODE.LEVELS) {
					LevelManager.CurrentLevel = 1;
				}
				SceneManager.LoadScene("loading");
			}
			
			else if (_quit) {
				_quit = false;
				Time.timeScale = 1;
				Loading.ShowAd = true;
				Loading.LevelToLoad = "selection_menu";
				SceneManager.LoadScene("loading");
			}
			
			else if (_showLeaderboard) {
				_showLeaderboard = false;
				Leaderboards.ShowLeaderboards(true);
			}
			
			break;
		case STATE.GAME_COOLDOWN:
			// ChangeState set timeScale to 1 on entry, so this cooldown counts real seconds even
			// if slow motion was active.
			if (Time.timeSinceLevelLoad >= _timeToGoToGameOver) {
				_timeToGoToRetryMenu = Time.timeSinceLevelLoad + GameOverDisplayTime;
				// With no ad ready, _adDone is already true, so GAME_OVER moves on at the next
				// frame.
				if (_adManager != null && _adManager.IsNonRewardedReady()) {
					_adDone = false;
					_adManager.ShowNonRewarded();
				} else {
					_adDone = true;
				}
				_state = STATE.GAME_OVER;
			}
			break;
		case STATE.GAME_OVER:
			// Leaves when the display time ends or the ad finishes; SHOWING_AD still waits for
			// _adDone, so a running ad holds the flow there.
			if (Time.timeSinceLevelLoad >= _timeToGoToRetryMenu || _adDone) {
				_gameOverMessage.SetActive(false);
				_state = STATE.SHOWING_AD;
			}
			break;
		case STATE.SHOWING_AD:
			if (_adDone) {
				_adDone = false;
				// Clears presses made earlier so a stale retry or quit does not act as soon as the
				// menu opens.
				_retry = false;
				_quit = false;
				if (GameMode == MODE.HIGHSCORE) {
					Leaderboards.SubmitScore(Leaderboards.LEADERBOARD.CLASSIC_MODE, ScoreManager.Score);
					_scoreManager.SetResults((int)Leaderboards.LEADERBOARD.CLASSIC_MODE);
				} else if (GameMode == MODE.SURGEON) {
					Leaderboards.SubmitScore(Leaderboards.LEADERBOARD.ZEN_MODE, ScoreManager.Score);
					_scoreManager.SetResults((int)Leaderboards.LEADERBOARD.ZEN_MODE);
				} else if (GameMode == MODE.LEVELS) {
					Leaderboards.SubmitScore(Leaderboards.LEADERBOARD.LEVELS_MODE, ScoreManager.Score);
					_scoreManager.SetResults((int)Leaderboards.LEADERBOARD.LEVELS_MODE);
				}
				_retryMenu.SetActive(true);
				ChangeState(STATE.SHOWING_RETRY_MENU);
			}
			break;
		case STATE.SHOWING_RETRY_MENU:
			if (_retry) {
				_retry = false;
				Time.timeScale = 1;
				Loading.ShowAd = false;
				Loading.LevelToLoad = "game";
				if (GameMode == MODE.LEVELS) {
					LevelManager.CurrentLevel = 1;
				}
				SceneManager.LoadScene("loading");
			} else if (_quit || Input.GetKeyDown(KeyCode.Escape)) {
				_quit = false;
				Time.timeScale = 1;
				Loading.ShowAd = false;
				Loading.LevelToLoad = "selection_menu";
				SceneManager.LoadScene("loading");
			}
			break;
		}
	}
	
	/// <summary>
	/// Leaving the pause menu unpauses the slicers before the new state's entry work runs, so
	/// entering another pausing state can pause them again.
	/// </summary>
	private void ChangeState(STATE newState)
	{
		switch (_state) {
		case STATE.SHOWING_PAUSE_MENU:
			for (int i=0;i<_slicers.Length;++i) {
				_slicers[i].Paused = false;
			}
			break;
		}
		switch (newState) {
		case STATE.SHOWING_PAUSE_MENU:
			_resume = false;
			
			for (int i=0;i<_slicers.Length;++i) {
				_slicers[i].Paused = true;
			}
			if (GameMode == MODE.HIGHSCORE || GameMode == MODE.LEVELS) {
				_classicModeWaves.Pause();
			} else if (GameMode == MODE.SURGEON) {
				_zenModeWaves.Pause();
			}
			
			// Captured before zeroing the time scale; the resume branch in Update restores it.
			_beforePauseTimeScale = Time.timeScale;
			
			Time.timeScale = 0;
			_pauseMenu.SetActive(true);
			_pauseButton.gameObject.SetActive(false);
			
			if (_music != null) {
				_music.SetOn (PDSound.IsMusicOn ());
			}
			_sound.SetOn (PDSound.IsSoundOn ());
			
			break;
		case STATE.SHOWING_RETRY_MENU:
			_pauseButton.gameObject.SetActive(false);
			break;
		case STATE.PLAYING:
			_pause = false;
			_pauseButton.gameObject.SetActive(true);
			break;
		case STATE.GAME_COOLDOWN:
			for (int i=0;i<_slicers.Length;++i) {
				_slicers[i].Paused = true;
				_slicers[i].Radius = 0.05f;
			}
			SoundManager.Play(SoundManager.SOUND.GAME_OVER);
			_powerUpSpawner.Automatic = false;
			Time.timeScale = 1;
			// Game over is shown once this level-time deadline passes.
			_timeToGoToGameOver = Time.timeSinceLevelLoad + GameCooldownTime;
			_pauseButton.gameObject.SetActive(false);
			_slowMoTimer.gameObject.SetActive(false);
			_bladeTimer.gameObject.SetActive(false);
			break;
		case STATE.SHOWING_TARGET_STATS:
			break;
		case STATE.PRE_WARM:
			if (GameMode == MODE.SURGEON) {
				_dontCutTheBones.Go();
			}
			break;
		case STATE.SHOWING_LEVEL_COMPLETE:
			for (int i=0;i<_slicers.Length;++i) {
				_slicers[i].Paused = true;
				_slicers[i].Radius = 0.05f;
			}
			SoundManager.Play(SoundManager.SOUND.POWER_PICKUP);
			_powerUpSpawner.Automatic = false;
			Time.timeScale = 1;
			_pauseButton.gameObject.SetActive(false);
			_slowMoTimer.gameObject.SetActive(false);
			_bladeTimer.gameObject.SetActive(false);
			break;
		}
		_state = newState;
	}
	
	private void OnPause()
	{
		_pause = true;
	}
	
	private void OnResume()
	{
		_resume = true;
	}
	
	private void OnRetry()
	{
		_retry = true;
	}
	
	private void OnRestart()
	{
		_restart = true;
	}
	
	private void OnMainMenu()
	{
		_quit = true;
	}
	
	private void OnToggleMusic()
	{
		_toggleMusic = true;
	}
	
	private void OnToggleSound()
	{
		_toggleSound = true;
	}
	
	private void OnShowLeaderboard()
	{
		_showLeaderboard = true;
	}

	public void Miss()
	{
	}

	public void OnMultiplierIncreased()
	{
	}

	/// <summary>
	/// Any ad result, success or not, counts as done.
	/// </summary>
	private void OnAdDone(bool success)
	{
		_adDone = true;
	}
	
	private void StatsChangedHandler()
	{
		if (_statsZombie != null) {
			_statsZombie.SetPartNumbers();
		}
	}

	private void HandlerLevelsIntroDone()
	{
		_introDone = true;
	}
}
