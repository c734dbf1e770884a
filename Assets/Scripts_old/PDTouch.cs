/*
 * Turns the touch messages sent by PDTouchInput into OnDown and OnUp events, raised from Update
 * through a two-state machine. A press only counts from UP. A release or a leave returns to UP,
 * but only a release plays the click and raises OnUp.
 */
using UnityEngine;

public class PDTouch : MonoBehaviour 
{
	public event System.Action OnDown;
	public event System.Action OnUp;
	
	enum enSTATES
	{
		UP,
		DOWN
	}
	
	enSTATES _state = enSTATES.UP;
	
	bool _up = false;
	bool _down = false;
	bool _leave = false;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update () {
            
		switch (_state)
		{
			case enSTATES.UP:
			{
				// A new press clears flags left over from earlier messages.
				if (_down)
				{
					_down = false;
                    _up = false;
                    _leave = false;

					if (OnDown != null)
					{
						OnDown();
					}

					_state = enSTATES.DOWN;
				}
				break;
			}
			case enSTATES.DOWN:
			{
				if (_up || _leave)
				{
					if (_up)
					{
						SoundManager.Play(SoundManager.SOUND.CLICK);
						
						if (OnUp != null)
						{
							OnUp();
						}
					}
					
					_up = false;
					_leave = false;
                    _down = false;
                    _state = enSTATES.UP;
				}
				break;
			}
		}
    }
    
    void OnPDTouchDown()
    {
		_down = true;
    }
    
    void OnPDTouchUp()
    {
		_up = true;
    }
    
    void OnPDTouchLeave()
    {
		_leave = true;
    }
}
