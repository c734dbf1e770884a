/*
 * Pooled zombie ragdoll that scores when its flesh parts are sliced. GetUp subscribes to every
 * Sliceable child's slice, floor-hit and off-screen events; Wake clears those subscriptions and
 * the miss state before the next spawn. Slicing a bone costs a life, and slicing flesh adds score;
 * reaching the flesh cap counts as a perfect kill. Hitting the floor, or every part leaving the
 * screen unhit, raises a flag that OnUpdate turns into a miss.
 */
using UnityEngine;
using ZombieSlicerNinjaCraft;

public class SpawnZombie : SpawnableRagdoll
{
	[SerializeField]
	Sliceable[] _parts;

	[SerializeField]
	GameObject _multiplierPrefab;

	[SerializeField]
	GameObject _perfectPrefab;

	[SerializeField]
	GameObject _headShotPrefab;

	[SerializeField]
	MeshNumber _scorePrefab;

	[SerializeField]
	GameObject _boneSplatPrefab;

	FiletZombie _filetZombie;

	int _totalFleshParts = 0;
	int _hit = 0;

	bool _die = false;

	int _partsOffScreen = 0;

	public static float SliceForce = 3;

	ScoreManager _scoreManager;

	protected override void Init()
	{
		_scoreManager = GameObject.Find("ScoreManager").GetComponent<ScoreManager>();
		base.Init();
	}

	void OnDestroy()
	{
		if (_parts != null)
		{
			for (int i = 0; i < _parts.Length; ++i)
			{
				_parts[i].OnSliced -= OnSlice;
				_parts[i].OnOffScreen -= OnOffScreen;
			}
		}
	}

	void OnHitFloor()
	{
		_die = true;
	}

	/// <summary>
	/// Counts off-screen reports since the last Wake. Only an unhit zombie dies this way, once the
	/// count reaches the number of parts.
	/// </summary>
	void OnOffScreen()
	{
		++_partsOffScreen;

		if (_hit == 0 && _partsOffScreen >= _parts.Length)
		{
			_die = true;
		}
	}

	void SlicePart(Sliceable part, Vector3 partPos)
	{
		if (part.IsBone)
		{
			if (_boneSplatPrefab != null)
			{
				// The splat is placed 0.2 lower on z than the part.
				partPos.z -= 0.2f;

				Instantiate(_boneSplatPrefab, partPos, Quaternion.identity);

				partPos.z += 0.2f;
			}

			_scoreManager.ResetMultiplier();
			_scoreManager.DecreaseLives();

			SoundManager.Play(SoundManager.SOUND.ZOMBIE_MISS);
		}
		else if (_hit < _parts.Length && _hit < _scoreManager.FleshParts)
		{
			++_hit;

			_scoreManager.IncreaseMultiplier();
			_scoreManager.IncreaseLimbCount();

			ZombieSlicerNinjaCraft.SliceStats.IncreaseStat(part.BodyPart);

			MeshNumber score = Instantiate(_scorePrefab, partPos, Quaternion.identity);
			score.GetComponent<FloatTo>()._target = _scoreManager.ScoreTargetPos.position;
			
			// The popup value is the multiplier after this hit's increase, plus any headshot and
			// perfect bonuses added below.
			int scoreNumber = _scoreManager.Multiplier;

            // Only the first flesh slice counts a kill and can earn the headshot bonus.
            if (_hit == 1)
            {
                _scoreManager.IncreaseKillCount();

                if (part.BodyPart == Sliceable.BODY_PART.HEAD)
                {
                    _scoreManager.IncreaseHeadCount();

                    if (_headShotPrefab != null)
                    {
                        Instantiate(_headShotPrefab, partPos, Quaternion.identity);
                    }

					SoundManager.Play(SoundManager.SOUND.PERFECT);

					scoreNumber += _scoreManager.HeadShotScore;
                }
            }

            _scoreManager.SubmitScore(1, false);

            Vector3 effectPos = partPos;

            // A perfect ends the zombie at once through Die.
            if (_hit == _parts.Length || _hit == _scoreManager.FleshParts)
			{
				_scoreManager.IncreasePerfectCount();

                if (_perfectPrefab != null)
				{
        			Instantiate(_perfectPrefab, effectPos, Quaternion.identity);
				}

				SoundManager.Play(SoundManager.SOUND.PERFECT);

				scoreNumber += _scoreManager.PerfectScore;

				Die();
			}

			score.SetNumber(scoreNumber);
		}
	}

	void OnSlice(Sliceable part)
	{
		SlicePart(part, part.transform.position);
	}

	protected override void Wake()
	{


		if (_parts != null)
		{
			for (int i = 0; i < _parts.Length; ++i)
			{
				_parts[i].OnSliced -= OnSlice;
				_parts[i].OnHitFloor -= OnHitFloor;
				_parts[i].OnOffScreen -= OnOffScreen;
			}
		}

		_partsOffScreen = 0;
		_die = false;

		base.Wake();
	}

	protected override void GetUp()
	{
		_filetZombie = GetComponentInChildren<FiletZombie>();
		if (_filetZombie != null)
		{
			// Passes the flesh cap on before parts are gathered; this relies on _scoreManager,
			// which Init sets.
			_filetZombie.SetZombie(_scoreManager.FleshParts);
		}

		_parts = GetComponentsInChildren<Sliceable>();

		if (_parts != null)
		{
			for (int i = 0; i < _parts.Length; ++i)
			{
				_parts[i].OnSliced += OnSlice;
				_parts[i].OnHitFloor += OnHitFloor;
				_parts[i].OnOffScreen += OnOffScreen;
				
				_parts[i].ReferenceBody = _body;
			}
		}

		// The hit count restarts at each GetUp.
		_hit = 0;

        base.GetUp();
	}

	protected override void Sleep()
	{
		base.Sleep();
	}

	protected override void OnUpdate()
	{
		if (_die)
		{
			_die = false;
			Die();
			// Every such death reports a miss; a life is lost only when nothing was hit and the
			// player isn't invincible.
			TheGame.Instance.Miss();

			if (_hit == 0 && !_scoreManager.Invincible)
			{
				_scoreManager.DecreaseLives();
				SoundManager.Play(SoundManager.SOUND.ZOMBIE_MISS);
			}
		}
	}

	void OnTriggerEnter(Collider collision)
	{
		if (collision.gameObject.layer == 9)
		{
			// Layer 9 contact is treated like a part hitting the floor.
			OnHitFloor();
		}
	}
}
