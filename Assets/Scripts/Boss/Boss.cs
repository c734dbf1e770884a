/*
 * Runs the boss lifecycle as a per-frame state machine: LIMBO shows one random renderer and
 * subscribes to the sliceable, IDLE starts the intro animation, INTRO waits for HandlerIntroDone,
 * ALIVE processes hits, and DEAD does nothing. A slice only sets the _hit flag, which CheckDamage
 * consumes on the next ALIVE frame; slices during the intro stay pending as a single hit until
 * then. Each hit costs one health, shrinks the head, spawns a floating score and switches every
 * renderer to the hit material for _blinkTime.
 */
using System;
using UnityEngine;

using Ixrito.RightSlice;

public class Boss : MonoBehaviour
{
    private enum STATE
    {
        LIMBO,
        IDLE,
        INTRO,
        ALIVE,
        DEAD
    };

    [SerializeField]
    private BossAI          _bossAI;
    [SerializeField]
    private BossSliceable   _sliceable;
    [SerializeField]
    private Animator        _animator;
    [SerializeField]
    private GameObject      _container;

    [SerializeField]
    private ParticleSystem  _deadParticles;

    [SerializeField]
    private ParticleSystem[]    _hitParticles;
    [SerializeField]
    private ScoreManager        _scoreManager;

    [SerializeField]
    private Transform           _head;

    [SerializeField]
    private Nudge               _nudge;

    [SerializeField]
    private Renderer[]          _renderers;

    [SerializeField]
    private Material            _hitMaterial;
    [SerializeField]
    private Material            _originalMaterial;

    [SerializeField]
    private MeshNumber          _scorePrefab;

    /// <summary>
    /// Seconds the hit material stays on before the ALIVE branch puts the original material back.
    /// </summary>
    private float               _blinkTime = 0.1f;
    private bool                _restoreMaterial;
    private float               _timeToRestore;

    public int          Health = 100;
    public int          MaxHealth = 100;

    private int         _currentParticle;
    private STATE       _state;
    private bool        _hit;
    private bool        _introDone;

    public Action OnIntroDone;


    private void Update()
    {
        switch ( _state )
        {
            case STATE.LIMBO:
            {
                _nudge.Distance = 2.0f;
                // LIMBO is the default value of _state, so Init and its event subscription run
                // once per instance.
                Init();
                _state = STATE.IDLE;
            }
            break;

            case STATE.IDLE:
            {
                _introDone = false;
                _animator.enabled = true;
                _state = STATE.INTRO;
            }
            break;
            case STATE.INTRO:
            {
                if ( _introDone )
                {
                    if ( OnIntroDone != null )
                    {
                        OnIntroDone();
                    }
                    // The AI starts moving only once the intro has finished.
                    _bossAI.enabled = true;
                    _state = STATE.ALIVE;
                }
            }
            break;

            case STATE.ALIVE:
            {
                if ( CheckDamage() )
                {
                    _deadParticles.Clear();
                    _deadParticles.Play();
                    _container.SetActive( false );
                    _bossAI.enabled = false;
                    _state = STATE.DEAD;
                }
                else if ( _restoreMaterial && Time.time > _timeToRestore )
                {
                    _restoreMaterial = false;
                    for ( int r = 0; r < _renderers.Length; r++ )
                    {
                        _renderers[r].sharedMaterial = _originalMaterial;
                    }
                }
            }
            break;

            case STATE.DEAD:
            {

            }
            break;
        }
    }

    private void Init()
    {
        // Random.Range with ints excludes the upper bound, so the index falls in 0..Length−1 and
        // one randomly chosen renderer is switched on.
        _renderers[UnityEngine.Random.Range( 0, _renderers.Length )].enabled = true;


        _sliceable.OnSlice += HandlerSlice;
    }

    private void ResetHealth()
    {
        Health = MaxHealth;
    }

    private void HandlerSlice()
    {
        _hit = true;
    }

    private bool CheckDamage()
    {
        MeshNumber  num;
        int         score;
        bool        dead = false;

        if ( _hit )
        {
            _hit = false;

            _hitParticles[_currentParticle].Clear();
            _hitParticles[_currentParticle].Play();

            // Hit particle systems are reused round-robin, e.g. with three systems successive hits
            // play 0, 1, 2, 0, 1.
            _currentParticle++;
            if ( _currentParticle >= _hitParticles.Length )
            {
                _currentParticle = 0;
            }

            // Shrinks the head by 10% per hit, compounding: after three hits its scale is 0.9³ ≈
            // 0.729 of the starting scale.
            _head.localScale = _head.localScale * 0.9f;

            Health--;
            _scoreManager.IncreaseMultiplier();
            // The floating number shows 10 times the multiplier after it was raised, while
            // SubmitScore is passed a flat 10.
            score = 10 * _scoreManager.Multiplier;

            num = GameObject.Instantiate( _scorePrefab, _head.position, Quaternion.identity );

            num.GetComponent<FloatTo>()._target = _scoreManager.ScoreTargetPos.position;
            num.SetNumber( score );

            _scoreManager.SubmitScore( 10, false );

            if ( Health <= 0 )
            {
                Health = 0;
                dead = true;
            }

            for ( int r = 0; r < _renderers.Length; r++ )
            {
                _renderers[r].sharedMaterial = _hitMaterial;
            }

            _timeToRestore = Time.time + _blinkTime;
            _restoreMaterial = true;
        }
        return dead;
    }

    /// <summary>
    /// Ends the INTRO wait and stops the animator so it no longer drives the boss.
    /// </summary>
    private void HandlerIntroDone()
    {
        _introDone = true;
        _animator.enabled = false;
    }
}
