/*
 * Drives the main menu through the Play harness. Each part first calls Menu to set English and
 * start selection_menu, then issues click and key commands. It then checks the scene, the game
 * mode, the level, the sound state and the captured log that result.
 */
using Ixrito.Language;
using UnityEngine;
using Xunit;
using ZombieSlicerNinjaCraft;

public class MainMenuTests : Play
{
    /// <summary>
    /// Sets English before the scene starts, so the labels that the click commands name are the
    /// English ones.
    /// </summary>
    void Menu()
    {
        Texts.CurrentLanguage = Texts.LANGUAGE.ENGLISH;
        Begin("selection_menu");
    }

    [Fact]
    public void StartAndLevelsButtonsLoadTheGameInTheirMode()
    {
        Menu();
        Run("click Start");
        Assert.Equal("loading", Engine.CurrentScene);
        Assert.Equal(TheGame.MODE.HIGHSCORE, TheGame.GameMode);
        Assert.Equal("game", Loading.LevelToLoad);
        Assert.False(Loading.ShowAd);

        // Menu is called again to reload the menu scene, because the Start click left the game in
        // the loading scene.
        Menu();
        Run("click Levels");
        Assert.Equal("loading", Engine.CurrentScene);
        Assert.Equal(TheGame.MODE.LEVELS, TheGame.GameMode);
        Assert.Equal(1, LevelManager.CurrentLevel);
    }

    [Fact]
    public void SoundLeaderboardPrivacyAndEscape()
    {
        Menu();
        Assert.True(Find<Renderer>("SoundToggleOn").enabled);
        Run("click Sound");
        Assert.False(PDSound.IsSoundOn());
        Assert.False(Find<Renderer>("SoundToggleOn").enabled);
        Assert.True(Find<Renderer>("SoundToggleOff").enabled);
        Run("click Sound");
        Assert.True(PDSound.IsSoundOn());

        Run("click Leaderboard");
        Assert.Contains("Google Play Games: sign-in refused", Log.ToString());
        // The Zen click only logs an OpenURL for the privacy page and leaves the menu scene in
        // place.
        Run("click Zen");
        Assert.Contains("OpenURL: http://www.studio.example/privacy/privacy.html", Log.ToString());
        Assert.Equal("selection_menu", Engine.CurrentScene);

        Run("key Escape");
        Assert.True(Engine.QuitRequested);
        NoErrors();
    }
}
