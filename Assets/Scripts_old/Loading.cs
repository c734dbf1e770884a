/*
 * Runs in a loading scene. On its first Update it may show a non-rewarded ad. It then waits until
 * the ad is done and Delay seconds have passed before loading LevelToLoad asynchronously. Callers
 * set the static fields before switching to this scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System;

public class Loading : MonoBehaviour {

	public static bool ShowAd = false;
	public static float Delay = 0.0f;

	public static string LevelToLoad = "game";
	
	enum STATE
	{
		LIMBO,
		DELAYING,
		LOADING,
	}

	float _timeToGo;
	bool _adDone = false;
	AdManager _adManager = null;
	STATE _state;


	void OnAdDone(bool success)
	{
		// Success is ignored, so a failed ad also lets loading continue.
		_adDone = true;
	}

	// Update is called once per frame
	void Update () {
	
		switch (_state)
		{
			case STATE.LIMBO:
			{
				// The deadline counts from this scene's load.
				_timeToGo = Time.timeSinceLevelLoad + Delay;

				_adManager = GameObject.FindObjectOfType<AdManager>();
				if (_adManager != null)
				{
					_adManager.OnAdDone += OnAdDone;
				}

				// An ad shows only when requested, ready, and the target is selection_menu;
				// otherwise only the delay is waited.
				if (_adManager != null && ShowAd && _adManager.IsNonRewardedReady() && LevelToLoad.CompareTo("selection_menu") == 0)					
				{
					_adManager.ShowNonRewarded();
				}
				else
				{
					_adDone = true;
				}

				_state = STATE.DELAYING;
				break;

			}
			case STATE.DELAYING:
			{
				if (_adDone && Time.timeSinceLevelLoad >= _timeToGo)
				{
					_adDone = false;

					if (_adManager != null)
					{
						_adManager.OnAdDone -= OnAdDone;
					}

					// The coroutine is started by name, so Load must keep that name.
					StartCoroutine("Load");
					_state = STATE.LOADING;
				}
				break;
			}
			case STATE.LOADING:
			{
	
				break;
			}
		}
	}

	IEnumerator Load()
	{
		yield return SceneManager.LoadSceneAsync(LevelToLoad);
	}
}
