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
		bool enable = false;

		enable = !Android;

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
