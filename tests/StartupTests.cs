/*
 * Checks the splash scene. The Login and Skip buttons appear only after about a second, and Skip
 * goes to the menu without any sign-in attempt. Login tries once, and the auto-login flag ends up
 * cleared after a refusal.
 */
using UnityEngine;
using Xunit;

public class StartupTests : Play
{
    [Fact]
    public void SplashHoldsThenSkipLeadsToTheMainMenu()
    {
        Begin();
        Run("wait 0.8");
        Assert.False(Active("Skip"));
        Run("wait 0.3");
        Assert.Contains("buttons: Login, Skip", Screen());

        Run("click Skip");
        Assert.Equal("selection_menu", Engine.CurrentScene);
        Assert.DoesNotContain("Google Play Games", Log.ToString());
        Assert.True(Object.FindObjectOfType<AdManager>() != null);
        NoErrors();
    }

    [Fact]
    public void LoginAsksGooglePlayOnceAndOnlyASignInMakesItSignInNextTime()
    {
        Begin();
        Run("wait 1.1", "click Login", "wait 0.2");
        Assert.Equal("selection_menu", Engine.CurrentScene);
        Assert.Contains("sign-in refused", Log.ToString());
        Assert.False(Authenticate.AutoLogin);

        Authenticate.AutoLogin = true;
        Engine.Reset();
        NewRun();
        Begin();
        Run("wait 1.1");
        Assert.False(Active("Login"));
        Run("wait 0.2");
        Assert.Equal("selection_menu", Engine.CurrentScene);
        // Log spans both runs, so it should hold exactly two refusals: one from the Login click
        // and one from the automatic attempt on the second start.
        Assert.Equal(2, Log.ToString().Split("sign-in refused").Length - 1);
        Assert.False(Authenticate.AutoLogin);
    }
}
