/*
 * Keeps up to ten scores per board in memory, sorted high to low, and mirrors them to a text file
 * in the persistent data folder. Start loads the file. SubmitScore inserts, trims, saves, and also
 * reports to Google Play Games when the player is signed in. GetHighScore reads the top entry. A
 * LEADERBOARD value is used directly as the index into both the score lists and the ID arrays.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class Leaderboards : MonoBehaviour 
{
	public enum LEADERBOARD { CLASSIC_MODE = 0, LEVELS_MODE = 1, ZEN_MODE = 2 }

	//constants
	static string[] _androidLeaderboardID = new string[]{
		"YOUR_ANDROID_LEADERBOARD_ID_CLASSIC",
		"YOUR_ANDROID_LEADERBOARD_ID_LEVELS",
		"YOUR_ANDROID_LEADERBOARD_ID_SURGEON"
	};
	
	static string[] _iosLeaderboardID = new string[]{
		"YOUR_IOS_LEADERBOARD_ID_CLASSIC", 
		"YOUR_IOS_LEADERBOARD_ID_LEVELS",
		"YOUR_IOS_LEADERBOARD_ID_SURGEON"
	};
	
	static List<int>[] _localScores = new List<int>[3];
	static int _totalBoards = 3;
	static int _maxScoresPerLeaderboard = 10;
	
	static int _version = 1;
	//events
	void Start()
	{
		Load();
	}
	
	/// <summary>
	/// Callback for the sign-in started by ShowLeaderboards(true). The UI opens only on success,
	/// and passing false keeps this round from starting another sign-in.
	/// </summary>
	static void Authenticated(bool authenticated)
	{
		if(authenticated == true)
		{
			ShowLeaderboards(false);
		}
	}
	
	static void ScoreReported(bool success)
	{
		Debug.Log("Score reported:" + success);
	}
	
	public static void ShowLeaderboards(bool authenticate)
	{
		if(GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated()) {
			GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI();
		}
		
		else if(authenticate) {
			GooglePlayGames.PlayGamesPlatform.Instance.Authenticate(Authenticated);
		}
	}
	
	public static void SubmitScore(LEADERBOARD board, int score)
	{
		int leaderboard = (int)board;
		// store local
		for(int lb = 0; lb < _totalBoards; ++lb)
		{
			if(_localScores[lb] == null) {
				_localScores[lb] = new List<int>();
			}
		}
		
		_localScores[leaderboard].Add(score);
		// Example: with ten scores stored and 500 submitted, the list holds eleven after sorting,
		// and the loop drops the lowest one.
		_localScores[leaderboard].Sort(SortDescending);
		
		while(_localScores[leaderboard].Count > _maxScoresPerLeaderboard)
		{
			_localScores[leaderboard].RemoveAt(_localScores[leaderboard].Count - 1);
		}
		
		Save();
		
		// android
		if(GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated()) {
			GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(score, _androidLeaderboardID[leaderboard], ScoreReported);
		}
	}

	public static int SortDescending(int a, int b)
	{
		return b - a;
	}
	
	public static int GetHighScore(int leaderboardIndex)
	{
		int hs = 0;
		// Returns 0 for an out-of-range index or for a board with no scores yet.
		if(leaderboardIndex >= 0 && leaderboardIndex < _localScores.Length && _localScores[leaderboardIndex] != null && _localScores[leaderboardIndex].Count >= 1)
		{
			hs = _localScores[leaderboardIndex][0];
		}
		return hs;
	}

	public static void Save()
	{
		string filepath = Application.persistentDataPath + "/hs.dat";

		FileStream f = new FileStream(filepath, FileMode.Create);
		StreamWriter s = new StreamWriter(f);
		
		int total = _localScores.Length;

		// File layout, one number per line: format version, board count, then for each board its
		// score count followed by its scores.
		s.WriteLine("" + _version);
		s.WriteLine("" + total);
		
		for(int i = 0; i < total; ++i)
		{
			int numberOfScores = _localScores[i].Count;
			s.WriteLine(numberOfScores);
			
			for(int j = 0; j < numberOfScores; ++j)
			{
				s.WriteLine(_localScores[i][j]);
			}
		}
		
		s.Flush();
		f.Dispose();
	}
	
	public static void Load()
	{
		string filepath = Application.persistentDataPath + "/hs.dat";
		
		if(File.Exists(filepath))
		{
			FileStream f = new FileStream(filepath, FileMode.Open);
			StreamReader s = new StreamReader(f);
			
			int version = -1;
			int.TryParse(s.ReadLine(), out version);
			
			// A file with a newer version is left unread. Boards past the stored count get empty
			// lists, and stored boards past _totalBoards are not read.
			if(version <= _version) {
				int total = int.Parse(s.ReadLine());
		
				for(int i = 0; i < _totalBoards; ++i)
				{
					if(i < total) {
						int numberOfScores = int.Parse(s.ReadLine());
						_localScores[i] = new List<int>();
				
						for(int j = 0; j < numberOfScores; ++j)
						{
							_localScores[i].Add(int.Parse(s.ReadLine()));
						}
					}
					else {
						_localScores[i] = new List<int>();
					}
				}
			}
			
			f.Dispose();
		}
	}

}
