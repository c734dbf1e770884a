/*
 * Submits scores to the three boards and checks how they persist. The boards are written to hs.dat
 * and come back only through Load. Each board keeps ten scores, highest first. The game-over path
 * submits to the classic board. With no file, every board reads 0.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class HighScoreTests : Play
{
    [Fact]
    public void ScoresStaySortedTenABoardAndComeBackFromFile()
    {
        // Twelve classic scores, 10 to 120. Only the ten highest can stay, so 10 and 20 are
        // dropped.
        for (int i = 1; i <= 12; i++) Leaderboards.SubmitScore(Leaderboards.LEADERBOARD.CLASSIC_MODE, i * 10);
        Leaderboards.SubmitScore(Leaderboards.LEADERBOARD.LEVELS_MODE, 7);
        Leaderboards.SubmitScore(Leaderboards.LEADERBOARD.ZEN_MODE, 55);
        Assert.True(File.Exists(Path.Combine(DataPath, "hs.dat")));

        NewRun();
        // A fresh run reads 0 until Load brings the file back in.
        Assert.Equal(0, Leaderboards.GetHighScore(0));
        Leaderboards.Load();

        Assert.Equal(120, Leaderboards.GetHighScore(0));
        Assert.Equal(7, Leaderboards.GetHighScore(1));
        Assert.Equal(55, Leaderboards.GetHighScore(2));
        string[] lines = File.ReadAllLines(Path.Combine(DataPath, "hs.dat"));
        // After two leading lines, the classic board is written as its count of 10 followed by its
        // scores from 120 down. It ends with 30, before the levels board's count of 1.
        Assert.Equal(new[] { "1", "3", "10", "120", "110" }, lines[..5]);
        Assert.Equal("30", lines[12]);
        Assert.Equal("1", lines[13]);
    }

    [Fact]
    public void GameOverSubmitsToTheClassicBoardAndTheResultShowsTheHighest()
    {
        Leaderboards.SubmitScore(Leaderboards.LEADERBOARD.CLASSIC_MODE, 1000);
        NewRun();
        StartGame();
        Assert.True(WaitFor(() => Active("RetryMenu"), 90));
        Assert.Contains("ResultHighScore: 1000", Screen());
        Assert.Contains("ResultScore: 0", Screen());
        // The round scored 0, so the classic board now holds two entries, 1000 and 0. The other
        // two boards hold none.
        Assert.Equal(new[] { "1", "3", "2", "1000", "0", "0", "0" }, File.ReadAllLines(Path.Combine(DataPath, "hs.dat")));
    }

    [Fact]
    public void NoFileMeansNoHighScore()
    {
        Leaderboards.Load();
        Assert.Equal(0, Leaderboards.GetHighScore(0));
        // Index 3 is past the three boards and still reads 0.
        Assert.Equal(0, Leaderboards.GetHighScore(3));
    }
}
