using UnityEngine;

namespace Ixrito.UI
{
		public class AlignToCamera : MonoBehaviour
		{
				[SerializeField]
				protected Camera _camera;

				/// <summary>
				/// Runs in LateUpdate so it copies the camera rotation after the camera has moved
				/// this frame. Falls back to Camera.main.
				/// </summary>
				void LateUpdate ()
				{
						Camera cam = _camera != null ? _camera : Camera.main;
						if (cam != null) {
								transform.rotation = cam.transform.rotation;
						}
				}
		}
}
