/*
 * Turns the object every frame by SpeedX, SpeedY and SpeedZ degrees per second around its own
 * axes. When IgnoreTimeScale is set, unscaled time keeps it turning while timeScale is 0.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
	public float SpeedX;
	public float SpeedY;
	public float SpeedZ;
	public bool IgnoreTimeScale;

	private float _timeToRotate;
	private float _deltaTime;

	private void Start ()
	{
	
	}
	
	private void Update ()
	{
		if(IgnoreTimeScale)
		{
			_deltaTime = Time.unscaledDeltaTime;
		}
		else
		{
			_deltaTime = Time.deltaTime;
		}

		transform.Rotate((SpeedX * _deltaTime),(SpeedY * _deltaTime),(SpeedZ*_deltaTime));
	}
}
