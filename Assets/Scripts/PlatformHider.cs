/*
 * On Start, disables every listed renderer and collider when running on a platform whose flag is
 * false; a true flag keeps them on. Platforms not in the switch keep everything enabled.
 */
using UnityEngine;

public class PlatformHider : MonoBehaviour
{
	public Renderer[] Renderers;
	public Collider[] Colliders;
	
	public bool Android = true;
	public bool IOS = true;
	public bool WindowsPhone;
	public bool WebPlayer;

	private void Start ()
	{
		// Stays false for any platform the switch does not list.
		bool enable = false;

		switch (Application.platform)
		{
			case RuntimePlatform.Android: enable = !Android; break;
			case RuntimePlatform.IPhonePlayer: enable = !IOS; break;
			case RuntimePlatform.WP8Player: enable = !WindowsPhone; break;
			case RuntimePlatform.WindowsWebPlayer: case RuntimePlatform.OSXWebPlayer: enable = !WebPlayer; break;
		}

		if(enable)
		{
			for(int i = 0; i < Renderers.Length;i++)
			{
				Renderers[i].enabled = false;
			}

			for(int i = 0; i < Colliders.Length;i++)
			{
				Colliders[i].enabled = false;
			}
		}
	}
	
	private void Update ()
	{
	}
}
