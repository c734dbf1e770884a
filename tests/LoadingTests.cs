/*
 * Checks how the loading scene holds back the next scene. When an ad is asked for, the load waits
 * for the delay and the ad, and the ad is used up. Without one, the set delay alone holds the
 * load, and the ad stays ready.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LoadingTests : Play
{
    [Fact]
    public void BackToTheMenuAsksForAnAdAndLoadsWhenItIsDone()
    {
        Begin();
        AdManager ads = Object.FindObjectOfType<AdManager>();
        Assert.True(ads.IsNonRewardedReady());

        // With a 0.5 s delay, the scene is still loading at 0.3 s and on the menu by 0.6 s. By
        // then the shown ad is no longer ready.
        Loading.ShowAd = true;
        Loading.Delay = 0.5f;
        Loading.LevelToLoad = "selection_menu";
        SceneManager.LoadScene("loading");
        Run("wait 0.3");
        Assert.Equal("loading", Engine.CurrentScene);
        Run("wait 0.3");
        Assert.Equal("selection_menu", Engine.CurrentScene);
        Assert.False(ads.IsNonRewardedReady());
        NoErrors();
    }

    [Fact]
    public void WithoutAnAdTheDelayAloneHoldsTheLoad()
    {
        Begin();
        Loading.Delay = 1;
        Loading.LevelToLoad = "selection_menu";
        SceneManager.LoadScene("loading");
        // With a 1 s delay and no ad, the load is still pending at 0.9 s and done by 1.1 s.
        Run("wait 0.9");
        Assert.Equal("loading", Engine.CurrentScene);
        Run("wait 0.2");
        Assert.Equal("selection_menu", Engine.CurrentScene);
        Assert.True(Object.FindObjectOfType<AdManager>().IsNonRewardedReady());
    }
}
