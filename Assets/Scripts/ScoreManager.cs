/*
 * Tracks score, combo multiplier, lives and round statistics, and keeps the HUD in step. Score and
 * Lives are static, so every instance shares them and they outlast scene loads. Game code calls
 * the Increase, Decrease and Submit methods as events happen, and each one that changes score,
 * multiplier or lives ends in UpdateUI. Update eases the shown score towards the real one and
 * spawns power-ups as perfects add up.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour {

	public int MaxMultiplier = 100;

	public int Multiplier;

	private int _displayedScore;

	public static int Score;

	public int PowerUpPerPerfects = 5;

	public int HeadShotScore = 100;

	public int PerfectScore = 500;

	public int FleshParts = 1;

	public TextMesh UIScore;

	public GameObject ComboHud;

	public MeshNumber UIMultiplier;

	[SerializeField]
	private GameObject _comboFadePrefab;

	public Transform GoldLimbMultiplierTargetPos;

	public Transform ScoreTargetPos;

	[SerializeField]
	private LifeLostAnimation _life1;

	[SerializeField]
	private LifeLostAnimation _life2;

	[SerializeField]
	private LifeLostAnimation _life3;


	[SerializeField]
	private ResultScreen _resultScreen;

	[SerializeField]
	private int _zombiesKilled;

	[SerializeField]
	private int _headsFirst;

	[SerializeField]
	private int _limbsCut;

	[SerializeField]
	private int _perfect;

	[SerializeField]
	private int _highestCombo;

	[SerializeField]
	private int _goldBones;

	[SerializeField]
	private SpawnerManager _powerUps;

	private int _nextPowerUp;

	public System.Action OnMultiplierIncreased;

	public bool Invincible;

	void ResetStatistics() {
		_zombiesKilled = 0;
		_headsFirst = 0;
		_limbsCut = 0;
		_perfect = 0;
		_highestCombo = 0;
		_goldBones = 0;
	}
	public void SetResults(int leaderboardIndex) {
		_resultScreen.SetResults(ScoreManager.Score,_zombiesKilled,_limbsCut,_perfect,_highestCombo,_headsFirst,_goldBones,Leaderboards.GetHighScore(leaderboardIndex));
	}

	public void IncreaseKillCount() {
		_zombiesKilled++;
	}
	public void IncreaseLimbCount() {
		_limbsCut++;
	}

	public void IncreasePerfectCount() {
		_perfect++;
		SubmitScore(PerfectScore,true);
	}

	public void IncreaseHeadCount() {
		_headsFirst++;
		SubmitScore(HeadShotScore,true);
	}

	public void IncreaseGoldBoneCount() {
		_goldBones++;
	}

	void Update() {

		if (_displayedScore < ScoreManager.Score) {
			// Moves a tenth of the gap per frame, at least 1. With Score 1000 and 0 shown, it
			// shows 100, then 190, and the last 9 points count up one per frame.
			int diff = (ScoreManager.Score-_displayedScore)/10;
			if (diff <= 0) {
				diff = 1;
			}
			_displayedScore += diff;
			UIScore.text = _displayedScore.ToString();

		}

		// Only one power-up spawns per frame. If perfects jump from 4 to 12 with a step of 5, it
		// spawns at thresholds 5 and 10 on two frames, leaving the next threshold at 15.
		if ((_perfect > 0) && (_perfect >= _nextPowerUp)) {
			_nextPowerUp += PowerUpPerPerfects;
			_powerUps.Spawn(1);
		}

	}

	public static int Lives = 3;

	public void Restart(bool newGame) {
		// Continuing keeps Score, Lives and statistics, but the shown score restarts at 0 and
		// Update counts it back up.
		if (newGame) {
			ScoreManager.Lives = 3;
			ScoreManager.Score = 0;
			ResetStatistics();

		}
		Multiplier = 0;
		_displayedScore = 0;
		_nextPowerUp = PowerUpPerPerfects;
		UpdateUI();
	}

	void UpdateUI() {


		if (UIScore != null) {
			UIScore.text = _displayedScore.ToString();
		}

		if (ComboHud != null) {
			if (Multiplier > 1) {
				ComboHud.SetActive(true);
				if (UIMultiplier != null) {
					UIMultiplier.SetNumber(Multiplier);
				}
			} else {
				ComboHud.SetActive(false);
			}
		}

		// One icon's lost-life animation plays per missing life, from _life3 down, and Go is
		// called again on every UpdateUI.
		switch (ScoreManager.Lives) {
			case 3:
				break;
			case 2:
				_life3.Go ();
				break;
			case 1:
				_life2.Go ();
				_life3.Go ();
				break;
			default:
				_life1.Go ();
				_life2.Go ();
				_life3.Go ();
				break;
		}
	}
						
	public void IncreaseMultiplier() {

		if (Multiplier < 0) {
			Multiplier = 1;
		} else if (Multiplier < MaxMultiplier) {
			Multiplier++;
		}

		if (_highestCombo < Multiplier) {
			_highestCombo = Multiplier;
		}

		if (OnMultiplierIncreased != null) {
			OnMultiplierIncreased();
		}

		UpdateUI();
	}

	public void DoubleMultiplier() {
		Multiplier = Multiplier*2;
		if (Multiplier > MaxMultiplier) {
			Multiplier = MaxMultiplier;
		}
		UpdateUI();
	}

	public void ResetMultiplier() {
		if ((Multiplier > 1) && (_comboFadePrefab != null)) {
			GameObject fade = Instantiate(_comboFadePrefab,ComboHud.transform.position,Quaternion.identity);
			MeshNumber n = fade.GetComponentInChildren<MeshNumber>();
			n.SetNumber(Multiplier);
		}
		Multiplier = 0;
		UpdateUI();
	}

	public void DecreaseMultiplier() {
		if (Multiplier > 0) {
			Multiplier--;
		} else {
			Multiplier = 0;
		}
		UpdateUI();
	}

	public void DecreaseLives() {
		if (!Invincible) {
			if (ScoreManager.Lives > 0) {
				ScoreManager.Lives--;
			}
			UpdateUI();
		}
	}

	public void SubmitScore(int score,bool ignoreMultiplier) {
		if (ignoreMultiplier) {
			ScoreManager.Score += score;
		} else {
			// Points scale by the current multiplier, so 10 points at x3 adds 30 and at 0 adds
			// nothing. Perfect and headshot bonuses pass true and add a flat amount.
			ScoreManager.Score += Multiplier*score;
		}

		UpdateUI();
	}
}
