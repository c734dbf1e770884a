/*
 * Scrolls a material's main texture offset at SpeedX and SpeedY units per second and keeps each
 * component wrapped into 0..1. With GetMaterialFromRenderer set, Start replaces the serialized
 * material with the renderer's own material instance.
 */
using UnityEngine;

public class MaterialAnimator : MonoBehaviour
{
	[SerializeField]
	private Material _material;

	public float SpeedX;
	public float SpeedY = 0.05f;
	public bool GetMaterialFromRenderer;

	[SerializeField]
	private Vector2 _offset = new Vector2(0f,0f);
	
	public static float _speedY = 0.05f;

	private void Start ()
	{
		if(GetMaterialFromRenderer)
		{
			_material = GetComponent<Renderer>().material;
		}
	}
	
	private void Update ()
	{
		float deltaT = Time.deltaTime;

		if(deltaT < 1.0f) // just in case the profiler is paused.
		{
			_offset.x += (deltaT * SpeedX);
			_offset.y += (deltaT * SpeedY);

			// Wraps back into range, for example 0.98 + 0.05 = 1.03 becomes 0.03.
			if(_offset.x > 1.0f)
			{
				_offset.x -= 1.0f;
			}
			else if(_offset.x < 0.0f)
			{
				_offset.x += 1.0f;
			}

			if(_offset.y > 1.0f)
			{
				_offset.y -= 1.0f;
			}
			else if(_offset.y < 0.0f)
			{
				_offset.y += 1.0f;
			}

			_material.mainTextureOffset = _offset;
		}
	}
}
