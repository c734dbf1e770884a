/*
 * Boss ragdoll that sets itself up in Start: it inits, wakes, freezes its main body and subscribes
 * to every FluffySlicable child. A slice only raises a flag; the next Update costs a life, resets
 * the multiplier and kills the ragdoll once.
 */
using UnityEngine;

public class BossFluffyAnimal : SpawnableRagdoll
{
	[SerializeField]
	GameObject _hitPrefab;

	[SerializeField]
	FluffySlicable[] _sliceables;

	bool _die = false;

	GameObject _centerBody;

	ScoreManager _scoreManager;

	// Use this for initialization
	void Start () {
		Init();
		
		// Order matters: Wake drops old slice subscriptions before GetUp adds new ones.
		Wake();

		// The main body becomes kinematic with no gravity, so it stays where placed.
		_body.useGravity = false;
		_body.isKinematic = true;

		GetUp();
	}

	protected override void Init()
	{
		_drag = 0;
		_forceFactor = 1;

		// Needs a scene object named exactly ScoreManager that carries this component.
		_scoreManager = GameObject.Find("ScoreManager").GetComponent<ScoreManager>();

		base.Init();
	}

	void OnDestroy()
	{
		if (_sliceables != null)
		{
			for (int i = 0; i < _sliceables.Length; ++i)
			{
                _sliceables[i].OnSlice -= OnSlice;
            }
		}
	}

    protected override void Wake()
    {
        if (_sliceables != null)
        {
            for (int i = 0; i < _sliceables.Length; ++i)
            {
                _sliceables[i].OnSlice -= OnSlice;
            }
        }

        base.Wake();
    }

    protected override void GetUp()
	{
		// Collects the slicable children, then finds the inherited body named Bip001 Head, where
		// the hit effect spawns.
		_sliceables = GetComponentsInChildren<FluffySlicable>();

		for (int i = 0; i < _sliceables.Length; ++i)
		{
			_sliceables[i].OnSlice += OnSlice;
		}

		for (int i = 0; i < _bodies.Length; ++i)
		{
			if (_bodies[i].gameObject.name.Equals("Bip001 Head"))
			{
				_centerBody = _bodies[i].gameObject;
			}
		}
	}

    protected override void Sleep()
    {
        base.Sleep();
    }

    void OnSlice(
		Vector3 nearStart,
		Vector3 nearEnd,
		Vector3 farStart,
		Vector3 farEnd) {

		// Several slices in one frame collapse into one flag, so the hit is handled once.
		if (!_die)
		{
			_die = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (_die)
		{
            _die = false;

            // Unsubscribing first means later slices are ignored while the ragdoll dies.
            if (_sliceables != null)
            {
                for (int i = 0; i < _sliceables.Length; ++i)
                {
                    _sliceables[i].OnSlice -= OnSlice;
                }
            }

            GameObject.Instantiate(_hitPrefab, _centerBody.transform.position, Quaternion.identity);

			_scoreManager.DecreaseLives();
			_scoreManager.ResetMultiplier();

			KillRagdoll();
			Die();
		}
	}

	void OnTriggerEnter(Collider collision)
	{
		// Touching anything on layer 9 removes the boss without costing a life.
		if (collision.gameObject.layer == 9)
		{
			Die();
		}
	}
}
