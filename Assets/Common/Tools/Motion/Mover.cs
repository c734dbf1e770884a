using UnityEngine;

namespace Ixrito.Tools.Motion
{
		/// <summary>
		/// Eases toward _targets[_target] once GoToTarget is called, then snaps to it and goes
		/// idle.
		/// </summary>
		public class Mover : MonoBehaviour
		{
				private enum STATE
				{
						IDLE,
						MOVING
				}

				[SerializeField]
				private Transform[] _targets;

				public float Speed = 4f;
				public bool IgnoreTimeScale = true;

				private int _target;
				private bool _go;
				private STATE _state;

				/// <summary>
				/// The index is not checked here; it is first read during the next move.
				/// </summary>
				public void SetTarget (int index)
				{
						_target = index;
				}

				public void GoToTarget ()
				{
						_go = true;
				}

				void Update ()
				{
						switch (_state) {
						case STATE.IDLE:
								if (_go) {
										_go = false;
										_state = STATE.MOVING;
								}
								break;
						case STATE.MOVING:
								Vector3 target = _targets [_target].position;
								float dt = IgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
								// Each frame covers Speed*dt of the remaining distance. For
								// example, Speed 4 at dt 0.016 covers about 6.4%.
								transform.position = Vector3.Lerp (transform.position, target, Speed * dt);
								if (Vector3.Distance (transform.position, target) < 0.01f) {
										transform.position = target;
										_state = STATE.IDLE;
								}
								break;
						}
				}
		}
}
