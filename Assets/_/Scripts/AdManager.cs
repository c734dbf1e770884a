/*
 * Keeps a list of ad wrappers, sets up those that report themselves available, and routes show
 * requests to the first wrapper ready for that ad type. Wrapper completion events are forwarded
 * through OnAdDone and OnRewardedAdDone. When no wrapper is ready, the Show methods report failure
 * at once. Non-rewarded ads count as ready only once 300 seconds have passed since the last one
 * finished.
 */
using System;
using UnityEngine;

public class AdManager : MonoBehaviour
{
	public Action OnInitialized;
	public Action<bool> OnAdDone;
	public Action<bool> OnRewardedAdDone;

	[SerializeField]
	private AdWrapperBase[] _adWrappers;

	[SerializeField]
	private AdWrapperBase[] _availableAdWrappers;

	[SerializeField]
	private int _totalAvailableAdWrappers;


	/// <summary>
	/// Only the first instance's object is kept alive across scene loads.
	/// </summary>
	private static GameObject _this = null;

	private enum STATE
	{
		LIMBO, READY
	}


	//=======--------------------------------
#region MEMB_VAR
	//---public--- 	//---private--- 
	private STATE _state;
	private float _timeSinceLastAd = -1;
	#endregion Member Variables

#region PUBLIC_FUNCTION
	private void Start()
	{
		if(_this == null)
		{
			_this = this.gameObject;
			DontDestroyOnLoad(this.gameObject);
		}
	}

	private void Update()
	{
		switch (_state)
		{
			// Init runs once, on the first Update.
			case STATE.LIMBO:
				Init();
				_state = STATE.READY;
				break;

			case STATE.READY:
				break;
		}
	}
#endregion PUBLIC_FUNCTION

	private void Init()
	{
		if (_adWrappers != null)
		{
			int ln = _adWrappers.Length;
			_availableAdWrappers = new AdWrapperBase[ln];

			int i;
			int k = 0;
			for (i = 0; i < ln; i++)
			{
				if (_adWrappers[i].IsAvailable())
				{
					_adWrappers[i].OnAdDone += AdDoneHandler;
					_adWrappers[i].OnRewardedAdDone += RewardedAdDoneHandler;
					_adWrappers[i].Init();
					// Available wrappers are packed to the front, so only the first
					// _totalAvailableAdWrappers entries are valid.
					_availableAdWrappers[k] = _adWrappers[i];
					k++;
				}
			}

			_totalAvailableAdWrappers = k;
		}
	}

	private void AdDoneHandler(bool success)
	{
		// The time is recorded whether or not the ad succeeded, and it starts the 300-second wait
		// checked in IsNonRewardedReady.
		_timeSinceLastAd = Time.time;


		if(OnAdDone != null)
		{
			OnAdDone(success);
		}
	}

	private void RewardedAdDoneHandler(bool success)
	{
		if (OnRewardedAdDone != null)
		{
			OnRewardedAdDone(success);
		}
	}


	public bool IsNonRewardedReady()
	{
		int i = 0;
		bool avail = false;
		// -1 means no ad has finished yet. For example, an ad finishing at 100 s keeps this false
		// until after 400 s.
		if(_timeSinceLastAd == -1 || Time.time > _timeSinceLastAd + 300)
		{
			i = 0;
			while (avail == false && i < _totalAvailableAdWrappers)
			{
				if (_availableAdWrappers[i].NonRewardedReady())
				{
					avail = true;
				}
				i++;
			}
		}

		return avail;
	}

	public bool IsRewardedReady()
	{
		int i = 0;
		bool avail = false;

		i = 0;
		while (avail == false && i < _totalAvailableAdWrappers)
		{
			if (_availableAdWrappers[i].RewardedReady())
			{
				avail = true;
			}
			i++;
		}

		return avail;
	}

	public void ShowNonRewarded()
	{
		int i = 0;
		bool found = false;

			i = 0;
			while (found == false && i < _totalAvailableAdWrappers)
			{
				if (_availableAdWrappers[i].NonRewardedReady())
				{
					found = true;
					_availableAdWrappers[i].ShowNonRewarded();
				}
				i++;
			}

		// With no ready wrapper, the caller still gets a reply, with false.
		if(!found && OnAdDone != null)
		{
			OnAdDone(false);
		}
	}


	public void ShowRewarded()
	{
		int i = 0;
		bool found = false;

		i = 0;
		while (found == false && i < _totalAvailableAdWrappers)
		{
			if (_availableAdWrappers[i].RewardedReady())
			{
				found = true;
				_availableAdWrappers[i].ShowRewarded();
			}
			i++;
		}

		if (!found && OnRewardedAdDone != null)
		{
			OnRewardedAdDone(false);
		}
	}
}
