/*
 * Plays the level intro as a timed sequence after Go. It shows the intro text and the cleared
 * stats zombie for one second, then the remaining-slice numbers for two seconds. It then raises
 * OnDone, hides the text and moves the zombie to the HUD. Go only sets a flag that IDLE consumes,
 * and once DONE is reached the sequence doesn't restart.
 */
using UnityEngine;

namespace ZombieSlicerNinjaCraft
{
    public class LevelsIntroAnimator : MonoBehaviour
    {
        private enum STATE
        {
            IDLE,
            SHOWING_CLEAR_STATS_ZOMBIE,
            SHOWING_NUMBERS_STATS_ZOMBIE,
            DONE
        }

        [SerializeField]
        private SliceStatsZombie _statsZombie;

        /// <summary>
        /// Phase lengths in seconds of level time; e.g. Go at 5 s shows the numbers from just after
        /// 6 s and finishes just after 8 s.
        /// </summary>
        private float _showingClearZombieTime = 1;
        private float _showingStatsZombieTime = 2;

        private float _timeToContinue;

        [SerializeField]
        private GameObject _introText;

        private STATE _state;

        private bool _go;

        public System.Action OnDone;

        // Update is called once per frame
        void Update()
        {
            switch (_state)
            {
                case STATE.IDLE:
                    if (_go)
                    {
                        _go = false;
                        // ClearZombie runs before the zombie is activated, so the zombie never
                        // appears with old numbers.
                        _timeToContinue = Time.timeSinceLevelLoad + _showingClearZombieTime;
                        _introText.SetActive(true);
                        _statsZombie.ClearZombie();
                        _statsZombie.gameObject.SetActive(true);
                        _state = STATE.SHOWING_CLEAR_STATS_ZOMBIE;
                    }
                    break;

                case STATE.SHOWING_CLEAR_STATS_ZOMBIE:
                    if (Time.timeSinceLevelLoad > _timeToContinue)
                    {
                        _timeToContinue = Time.timeSinceLevelLoad + _showingStatsZombieTime;
                        // SetPartNumbers reads SliceStats, so the current level's targets should
                        // already be set.
                        _statsZombie.SetPartNumbers();
                        _state = STATE.SHOWING_NUMBERS_STATS_ZOMBIE;
                    }
                    break;

                case STATE.SHOWING_NUMBERS_STATS_ZOMBIE:
                    if (Time.timeSinceLevelLoad > _timeToContinue)
                    {
                        // Listeners run before the text is hidden and the zombie moves.
                        if (OnDone != null) OnDone();

                        _introText.SetActive(false);
                        _statsZombie.MoveToHud();
                        _state = STATE.DONE;
                    }
                    break;
            }
        }

        public void Go()
        {
            _go = true;
        }
    }
}
