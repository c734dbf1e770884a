/*
 * Runs the main menu as a small state machine that Update polls every frame. Button callbacks only
 * raise flags (_showLanguageMenu, _back), and Update acts on them by switching between the
 * language menu and the main menu panel. In the LIMBO state, the first Update picks which of the
 * two to show based on whether a language was ever set, so a first run opens straight into the
 * language menu without a back button. Start subscribes every handler, and OnDestroy removes them
 * again, guarded by _hooked. The two play handlers hide the mode buttons, set static values on
 * TheGame and Loading, and load the "loading" scene.
 */
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using ZombieSlicerNinjaCraft;

public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// LIMBO is the enum's default value, so a fresh component starts there and makes its menu
    /// choice in the first Update.
    /// </summary>
    private enum STATE
    {
        LIMBO,
        SHOWING_LANGUAGE_MENU,
        SHOWING_MAIN_MENU
    }

    [SerializeField]
    private PDTouch _start;

    [SerializeField]
    private GameObject _mainMenu;

    [SerializeField]
    private LanguageMenu _languageMenu;

    [SerializeField]
    private PDTouch _zenMode;

    [SerializeField]
    private PDTouch _levelsMode;

    [SerializeField]
    private PDTouch _sound;

    [SerializeField]
    private PDTouch _leaderboard;

    [SerializeField]
    private PDTouch _language;

    [SerializeField]
    private PDTouch _languageBackButton;

    [SerializeField]
    private Toggle _soundToggle;

    private STATE _state;

    /// <summary>
    /// Raised by the language button and consumed only in SHOWING_MAIN_MENU; in any other state it
    /// stays set until the main menu is shown again.
    /// </summary>
    private bool _showLanguageMenu;

    /// <summary>
    /// Raised by OnBack, both for the back event and for picking a language; consumed only in
    /// SHOWING_LANGUAGE_MENU.
    /// </summary>
    private bool _back;
    
    /// <summary>
    /// True only after Hook has run, so UnHook removes handlers only if they were added.
    /// </summary>
    private bool _hooked;
    private void Awake()
    {
        // Runs in Awake, before Start and before the first Update, so the language menu has had Go
        // called before LIMBO first calls Show on it.
        _languageMenu.Go();
    }

    private void Start()
    {
        Hook();

        // Makes the toggle's look match the stored sound setting when the menu opens.
        _soundToggle.SetOn(PDSound.IsSoundOn());
    }

    private void Hook()
    {
        _start.OnUp += OnStart;
        _zenMode.OnUp += OnZenMode;
        _levelsMode.OnUp += OnLevelsMode;
        _sound.OnUp += OnSound;
        _leaderboard.OnUp += OnLeaderBoard;
        _language.OnUp += OnLanguageMenu;
        _languageMenu.OnBack += OnBack;
        // Both the back event and a language selection lead to OnBack, so choosing a language
        // returns to the main menu on the next frame.
        _languageMenu.OnLanguageSelected += OnBack;

        _hooked = true;
    }

    private void UnHook()
    {
        // If the object is destroyed before Start ran, nothing was subscribed and nothing is
        // removed.
        if (_hooked)
        {
            _start.OnUp -= OnStart;
            _zenMode.OnUp -= OnZenMode;
            _levelsMode.OnUp -= OnLevelsMode;
            _sound.OnUp -= OnSound;
            _leaderboard.OnUp -= OnLeaderBoard;
            _language.OnUp -= OnLanguageMenu;
            _languageMenu.OnBack -= OnBack;
            _languageMenu.OnLanguageSelected -= OnBack;
        }
    }

    private void OnDestroy()
    {
        UnHook();
    }

    private void Update()
    {
        switch (_state)
        {
            case STATE.LIMBO:
                // When no language was ever chosen, the language menu is shown with
                // NO_BACK_BUTTON, so the only way out is to pick a language.
                if (Ixrito.Language.Texts.LanguageNeverSet)
                {
                    _mainMenu.SetActive(false);
                    _languageMenu.Show(true, LanguageMenu.VIEW.NO_BACK_BUTTON);
                    _state = STATE.SHOWING_LANGUAGE_MENU;
                }
                else
                {
                    _languageMenu.Show(false, LanguageMenu.VIEW.DEFAULT);
                    _mainMenu.SetActive(true);
                    _state = STATE.SHOWING_MAIN_MENU;
                }
                break;
            case STATE.SHOWING_LANGUAGE_MENU:
                if (_back)
                {
                    _back = false;
                    _languageMenu.Show(false, LanguageMenu.VIEW.DEFAULT);
                    _mainMenu.SetActive(true);
                    _state = STATE.SHOWING_MAIN_MENU;
                }
                break;
            case STATE.SHOWING_MAIN_MENU:
                // Escape quits the application only while the main menu is shown; in the language
                // menu it is ignored.
                if(Input.GetKeyDown(KeyCode.Escape))
                {
                    Application.Quit();
                }
                else if (_showLanguageMenu)
                {
                    _showLanguageMenu = false;
                    _mainMenu.SetActive(false);
                    _languageMenu.Show(true, LanguageMenu.VIEW.DEFAULT);
                    _state = STATE.SHOWING_LANGUAGE_MENU;
                }
                break;
        }
    }

    private void OnStart()
    {
        // Hides the three mode buttons before the scene change is requested.
        _start.gameObject.SetActive(false);
        _zenMode.gameObject.SetActive(false);
        _levelsMode.gameObject.SetActive(false);
        TheGame.GameMode = TheGame.MODE.HIGHSCORE;

        // Static values on Loading are set before the "loading" scene is requested, with "game" as
        // LevelToLoad.
        Loading.Delay = 1.0f;
        Loading.ShowAd = false;
        Loading.LevelToLoad = "game";
        SceneManager.LoadScene("loading");

        // Still runs, because Unity's LoadScene finishes the switch on the next frame rather than
        // inside this call.
        FirebaseAnalytics.LogEvent("ClassicGame");
    }

    private void OnZenMode()
    {
        // Opens an external page in the system browser; the menu state is left as it is.
        Application.OpenURL("http://www.studio.example/privacy/privacy.html");
    }

    private void OnLevelsMode()
    {
        _start.gameObject.SetActive(false);
        _zenMode.gameObject.SetActive(false);
        _levelsMode.gameObject.SetActive(false);

        TheGame.GameMode = TheGame.MODE.LEVELS;

        Loading.Delay = 1.0f;
        Loading.ShowAd = false;
        Loading.LevelToLoad = "game";
        SceneManager.LoadScene("loading");

        // Set after LoadScene is called, but because the scene switch completes on the next frame,
        // the value is in place before the new scene starts.
        LevelManager.CurrentLevel = 1;
    }

    private void OnLanguageMenu()
    {
        _showLanguageMenu = true;
    }

    private void OnSound()
    {
        // ToggleSound's return value drives the toggle's look, then SoundManager gets the
        // resulting state and the background sound is played.
        _soundToggle.SetOn(PDSound.ToggleSound());
        SoundManager.SoundOn(PDSound.IsSoundOn());
        SoundManager.Play(SoundManager.SOUND.BACKGROUND);
    }

    private void OnLeaderBoard()
    {
        Leaderboards.ShowLeaderboards(true);
    }

    private void OnBack()
    {
        // Logs the current language, then raises the flag that Update handles in
        // SHOWING_LANGUAGE_MENU.
        Debug.Log("Lang: "+Ixrito.Language.Texts.CurrentLanguage);
        _back = true;
    }
}
