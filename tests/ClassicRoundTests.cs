/*
 * Plays classic rounds from start to finish through the real scenes. The first test follows the
 * countdown, a head slice with its score and popup, lives lost to missed zombies, the result
 * screen and a retry. The second slices every part of one zombie to earn a perfect and a power-up.
 * The third checks that pausing freezes time and movement, and that the pause menu's buttons work.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class ClassicRoundTests : Play
{
    [Fact]
    public void CountDownWavesHeadShotLivesGameOverAndRetry()
    {
        StartGame();
        Run("wait 0.8");
        Assert.Contains("CountDown3: 3", Screen());
        Assert.True(WaitFor(() => Screen().Contains("CountDown2: 2"), 3));
        Assert.True(WaitFor(() => Screen().Contains("CountDown1: 1"), 3));
        // During the countdown no zombie part is on screen yet.
        Assert.DoesNotContain("Bip001", Screen());

        GameObject head = WaitInView<Sliceable>("Bip001 Head", 10);
        Host.Swipe(head);
        Assert.True(Active("HeadShot (Clone)"));
        int score = ScoreManager.Score;
        int limbs = Build.Get<int>(Find<ScoreManager>("ScoreManager"), "_limbsCut");
        // The score is 100 for the head plus the triangular sum of the limbs cut. For example, one
        // limb gives 100 + 1 × 2 / 2 = 101, which is the popup checked on the next line.
        Assert.Equal(100 + limbs * (limbs + 1) / 2, score);
        Assert.Contains("ScorePopup (Clone): 101", Screen());

        // Only missed zombies take lives after the single slice. Losing a life also resets the
        // multiplier to 0.
        Assert.True(WaitFor(() => ScoreManager.Lives < 3, 30));
        Assert.Equal(0, Find<ScoreManager>("ScoreManager").Multiplier);
        // The lost life's icon turns to about 90 degrees, while the first life icon stays
        // unturned.
        Assert.True(WaitFor(() => GameObject.Find("Life3").transform.localRotation.eulerAngles.y > 88, 3));
        Assert.Equal(0, System.Math.Round(GameObject.Find("Life1").transform.localRotation.eulerAngles.y));

        Assert.True(WaitFor(() => ScoreManager.Lives == 0, 60));
        // Game over must show within a tenth of a second of the last life, and without the pause
        // button.
        Assert.True(WaitFor(() => Active("GameOver"), 0.1f));
        Assert.False(Active("Pause"));
        Assert.True(WaitFor(() => Active("RetryMenu"), 10));
        string screen = Screen();
        Assert.Contains("ResultScore: " + score, screen);
        Assert.Contains("ResultHeads: 1", screen);
        Assert.Contains("ResultLimbs: " + limbs, screen);
        Assert.Contains("ResultZombies: 1", screen);
        Assert.Contains("ResultPerfects: 0", screen);
        // Every limb came from one slice, so the best combo equals the limb count.
        Assert.Contains("ResultBestCombo: " + limbs, screen);
        Assert.Contains("ResultGoldBones: 0", screen);
        // The board starts empty, so this round's score is also the high score.
        Assert.Contains("ResultHighScore: " + score, screen);

        Run("click Retry");
        Assert.Equal("game", Engine.CurrentScene);
        // Retry reloads the game directly with no ad, unlike leaving through the main menu in the
        // pause test.
        Assert.False(Loading.ShowAd);
        Assert.Equal(3, ScoreManager.Lives);
        Assert.Equal(0, ScoreManager.Score);
        NoErrors();
    }

    [Fact]
    public void SlicingEveryFleshPartIsAPerfectAndPerfectsBringPowerUps()
    {
        StartGame();
        ScoreManager manager = Find<ScoreManager>("ScoreManager");
        // A value of 1 makes the first perfect bring a power-up.
        Build.Set(manager, "_nextPowerUp", 1);
        GameObject head = WaitInView<Sliceable>("Bip001 Head");
        Sliceable[] parts = head.transform.parent.GetComponentsInChildren<Sliceable>();
        Assert.Equal(11, parts.Length);
        Assert.True(WaitFor(() =>
        {
            // A sliced part has its collider turned off. So each poll swipes the first part that
            // is still live and in view, and the loop ends once all eleven are off.
            Sliceable next = parts.FirstOrDefault(p => p.GetComponent<Collider>().enabled && Host.FindInView(p.name) != null);
            if (next != null) Host.Swipe(next.gameObject);
            return parts.All(p => !p.GetComponent<Collider>().enabled);
        }, 4));

        Assert.Equal(1, Build.Get<int>(manager, "_perfect"));
        Assert.True(ScoreManager.Score > 500);
        Assert.True(Active("Perfect (Clone)"));
        WaitInView("PowerUp (Clone)", 5);
    }

    [Fact]
    public void PauseMenuFreezesAndItsButtonsWork()
    {
        StartGame();
        GameObject head = WaitInView<Sliceable>("Bip001 Head");
        Run("click Pause");
        Assert.True(Active("PauseMenu"));
        // The pause sets the time scale to 0, so the head must not move during the wait.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Find<SliceController>("Slicer").Paused);
        Vector3 frozen = head.transform.position;
        Run("wait 1");
        Assert.Equal(frozen, head.transform.position);

        Run("click SoundButton");
        Assert.False(PDSound.IsSoundOn());
        Assert.True(Find<Renderer>("SoundToggleOff").enabled);
        Run("click MusicButton");
        Assert.False(PDSound.IsMusicOn());
        Assert.Equal(0, Find<AudioSource>("Music").volume);
        Run("click LeaderboardButton");
        // In the test host, the leaderboard button only ends in a refused sign-in, which is
        // written to the log.
        Assert.Contains("sign-in refused", Log.ToString());

        // Escape closes the pause menu and restores normal time, so the head moves again.
        Run("key Escape");
        Assert.False(Active("PauseMenu"));
        Assert.Equal(1, Time.timeScale);
        Run("wait 0.2");
        Assert.NotEqual(frozen, head.transform.position);

        // Escape reopens the menu and Resume closes it, which again restores a time scale of 1.
        Run("key Escape", "click Resume");
        Assert.Equal(1, Time.timeScale);
        Run("click Pause", "click MainMenu");
        // Leaving for the main menu asks for an ad on the way.
        Assert.True(Loading.ShowAd);
        Assert.Equal("selection_menu", Engine.CurrentScene);
        NoErrors();
    }
}
