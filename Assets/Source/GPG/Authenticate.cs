/*
 * Runs a Google Play Games sign-in as a per-frame state machine. Go latches a request, and the
 * next IDLE Update either finds the player already signed in or calls Authenticate. Once _done is
 * set, OnDone fires and the machine returns to IDLE.
 */
using System;
using UnityEngine;
using Ixrito.Language;

public class Authenticate : MonoBehaviour 
{
	//state
	private enum STATE
	{
		LIMBO,
		IDLE,
		AUTHENTICATING
	}
	STATE _state;
	public Action OnDone;
	bool _done, _go;
	
	//properties
	public static bool AutoLogin
	{
		get { return PlayerPrefs.GetInt("ZF_GPG_AUTO_LOGIN", 0) == 1; }
		set { PlayerPrefs.SetInt("ZF_GPG_AUTO_LOGIN", value ? 1 : 0); }
	}
	
	//events
	private void Authenticated(bool authenticated)
	{ 
		AutoLogin = authenticated;
		_done = true;
	}
	
	public void Go()
	{
		_go = true;
	}
	
	void Start()
	{
	}

	void Update() 
	{
		switch(_state)
		{
			
			case STATE.LIMBO:
				_state = STATE.IDLE;
				break;
			
			case STATE.IDLE:
				if(_go)
				{
					_go = false;
					_done = false;
					
					// start
					if(GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated()) {
						_done = true;
					}
					else {
						GooglePlayGames.PlayGamesPlatform.Instance.Authenticate(Authenticated);
					}
					
					_state = STATE.AUTHENTICATING;
				}
				
				break;
			
			case STATE.AUTHENTICATING:
				if(_done)
				{
					_done = false;
					if(OnDone != null) OnDone.Invoke();
					
					_state = STATE.IDLE;
				}
				break;
		}
	}

}
