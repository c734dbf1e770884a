// The scenes before the game: splash (sign-in), selection_menu (the main menu and languages), loading.
using Ixrito.Language;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// Each public method builds one scene's objects in code. Splash names "selection_menu" as the
    /// level its manager loads next.
    /// </summary>
    public static class Menus
    {
        /// <summary>
        /// Creates an ad manager and a splash manager, then hands the splash manager its sign-in
        /// component, its status texts and its buttons by field name through Set.
        /// </summary>
        public static void Splash()
        {
            MainCamera("Main Camera");
            TextTable();

            GameObject ads = Obj("AdManager");
            // The AdManager and both wrappers sit on one object; the array lists the AdMob wrapper
            // first and the Unity Ads wrapper second.
            Set(ads.AddComponent<AdManager>(), "_adWrappers", new AdWrapperBase[] { ads.AddComponent<AdmobWrapper>(), ads.AddComponent<UnityAdsWrapper>() });

            GameObject splash = Obj("SplashManager");
            SplashManager manager = splash.AddComponent<SplashManager>();
            Set(manager, "_auth", splash.AddComponent<Authenticate>());
            Set(manager, "_levelToLoad", "selection_menu");
            Label("Title", null, 0, 3, "ZOMBIE SLICER NINJA CRAFT");
            Set(manager, "_loading", UiText("Loading", "LOADING..."));
            Set(manager, "_authenticating", UiText("Authenticating", "SIGNING IN..."));
            PDTouch login = Button("Login", null, 0, -1, Texts.TEXTS.GOOGLE_SIGN_IN);
            PDTouch skip = Button("Skip", null, 0, -2.5f, Texts.TEXTS.SKIP);
            // Both buttons start inactive, so neither shows until code holding the references
            // passed as _loginButton and _skpButton turns them on.
            login.gameObject.SetActive(false);
            skip.gameObject.SetActive(false);
            Set(manager, "_loginButton", login);
            Set(manager, "_skpButton", skip);
        }

        /// <summary>
        /// Adds a disabled Text on a new object, so the status line exists from the start but stays
        /// hidden until enabled.
        /// </summary>
        static Text UiText(string name, string text)
        {
            Text ui = Obj(name).AddComponent<Text>();
            ui.text = text;
            ui.enabled = false;
            return ui;
        }

        /// <summary>
        /// One row per selectable language: the object name, the value put on its LanguageID, and
        /// the button label written in that language. Row order fixes each button's place in
        /// SelectionMenu's grid.
        /// </summary>
        static readonly (string name, Texts.LANGUAGE language, string label)[] Languages =
        {
            ("English", Texts.LANGUAGE.ENGLISH, "English"),
            ("Russian", Texts.LANGUAGE.RUSSIAN, "Русский"),
            ("Spanish", Texts.LANGUAGE.SPANISH, "Español"),
            ("French", Texts.LANGUAGE.FRENCH, "Français"),
            ("German", Texts.LANGUAGE.GERMAN, "Deutsch"),
            ("Dutch", Texts.LANGUAGE.DUTCH, "Nederlands"),
            ("Italian", Texts.LANGUAGE.ITALIAN, "Italiano"),
            ("Chinese", Texts.LANGUAGE.CHINESE, "中文"),
            ("Portuguese", Texts.LANGUAGE.PORTUGUESE, "Português"),
        };

        /// <summary>
        /// The same back button goes to LanguageMenu as _backButton and to MainMenu as
        /// _languageBackButton.
        /// </summary>
        public static void SelectionMenu()
        {
            MainCamera("Main Camera");
            TextTable();
            Sounds();

            GameObject menu = Obj("Menu");
            Translated("Title", menu.transform, 0, 4, Texts.TEXTS.TITLE);
            PDTouch start = Button("Start", menu.transform, 0, 2, Texts.TEXTS.CLASSIC);
            PDTouch levels = Button("Levels", menu.transform, 0, 1, Texts.TEXTS.QUEST);
            PDTouch zen = Button("Zen", menu.transform, 0, 0, Texts.TEXTS.SURGEON);
            PDTouch language = Button("Language", menu.transform, 0, -1, Texts.TEXTS.LANGUAGE);
            PDTouch leaderboard = Button("Leaderboard", menu.transform, -4, -3, Texts.TEXTS.SIGN_IN);
            // Sound takes a literal label instead of a text table entry, and its toggle is made
            // under its own transform.
            PDTouch sound = Button("Sound", menu.transform, 4, -3, label: "SOUND");
            Toggle soundToggle = MakeToggle(sound.transform, "SoundToggle");

            GameObject ui = Obj("LanguageUI");
            Translated("LanguageTitle", ui.transform, 0, 4, Texts.TEXTS.LANGUAGE);
            PDTouch[] buttons = new PDTouch[Languages.Length];
            for (int i = 0; i < Languages.Length; i++)
            {
                // Three buttons to a row: the first number is (i % 3 - 1) * 3, giving -3, 0 or 3,
                // and the second drops 1.2 per row from 2.5. For i = 8 that gives 3 and 0.1; a
                // tenth entry would start a fourth row at -1.1.
                buttons[i] = Button(Languages[i].name, ui.transform, (i % 3 - 1) * 3f, 2.5f - (i / 3) * 1.2f, label: Languages[i].label);
                buttons[i].gameObject.AddComponent<LanguageID>().Language = Languages[i].language;
            }
            PDTouch back = Button("LanguageBack", ui.transform, 0, -2.5f, Texts.TEXTS.BACK);

            // The buttons keep table order, so _buttons[i] matches Languages[i].
            LanguageMenu languageMenu = Obj("LanguageMenu").AddComponent<LanguageMenu>();
            Set(languageMenu, "_buttons", buttons);
            Set(languageMenu, "_ui", ui);
            Set(languageMenu, "_backButton", back);

            MainMenu main = Obj("MainMenu").AddComponent<MainMenu>();
            Set(main, "_start", start);
            Set(main, "_mainMenu", menu);
            Set(main, "_languageMenu", languageMenu);
            Set(main, "_zenMode", zen);
            Set(main, "_levelsMode", levels);
            Set(main, "_sound", sound);
            Set(main, "_leaderboard", leaderboard);
            Set(main, "_language", language);
            Set(main, "_languageBackButton", back);
            Set(main, "_soundToggle", soundToggle);
        }

        public static void Loading()
        {
            MainCamera("Main Camera");
            TextTable();
            Translated("LoadingText", null, 0, 0, Texts.TEXTS.LOADING);
            Obj("Loading").AddComponent<Loading>();
        }
    }
}
