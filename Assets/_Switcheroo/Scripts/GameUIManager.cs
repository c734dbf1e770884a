/*
 * Connects game code to UI objects. It starts the levels intro and passes on the intro's
 * completion through its own OnLevelsIntroDone event. It also shows the level-complete object,
 * sets the level number labels, and shows or fills the boss health bar. It subscribes to the intro
 * in Start and unsubscribes in OnDestroy.
 */
using UnityEngine;

namespace ZombieSlicerNinjaCraft
{
    public class GameUIManager : MonoBehaviour
    {
        [SerializeField]
        private LevelsIntroAnimator _levelsIntro;

        [SerializeField]
        private GameObject _levelComplete;

        [SerializeField]
        private TextMesh _levelNumber;
        [SerializeField]
        private TextMesh _levelNumberShadow;

        [SerializeField]
        private BossHealthBarUI _bossHealthBar;

        /// <summary>
        /// Records whether Start subscribed, so OnDestroy unsubscribes only if a subscription
        /// exists, for example when the object is destroyed before Start runs.
        /// </summary>
        private bool _hooked;
        public System.Action OnLevelsIntroDone;


        // Use this for initialization
        void Start()
        {
            _levelsIntro.OnDone += HandlerLevelsIntroDone;
            _hooked = true;
        }

        void OnDestroy()
        {
            if (_hooked)
            {
                _levelsIntro.OnDone -= HandlerLevelsIntroDone;
                _hooked = false;
            }
        }

        public void StartLevelsIntro()
        {
            _levelsIntro.Go();
        }

        public void ShowLevelComplete()
        {
            _levelComplete.SetActive(true);
        }

        private void HandlerLevelsIntroDone()
        {
            if (OnLevelsIntroDone != null) OnLevelsIntroDone();
        }

        public void SetLevelNumber(int level)
        {
            // Level 0 hides both labels; any other level gives the label and its shadow the same
            // text, such as "LEVEL: 3".
            if (level == 0)
            {
                _levelNumber.gameObject.SetActive(false);
                _levelNumberShadow.gameObject.SetActive(false);
            }
            else
            {
                _levelNumber.gameObject.SetActive(true);
                _levelNumberShadow.gameObject.SetActive(true);
                _levelNumber.text = "LEVEL: " + level;
                _levelNumberShadow.text = "LEVEL: " + level;
            }
        }

        public void ShowBossHealthBar(bool show)
        {
            _bossHealthBar.gameObject.SetActive(show);
        }

        public void SetBossHealthBar(int value, int maxValue)
        {
            // Multiplying by 1f forces float division, so 30 of 120 gives 0.25 rather than integer
            // 0; a maxValue of 0 yields infinity or NaN instead of an exception.
            _bossHealthBar.SetBar((1f*value)/maxValue);
        }
    }
}
