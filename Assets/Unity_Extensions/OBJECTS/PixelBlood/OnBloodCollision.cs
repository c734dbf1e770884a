/*
 * Turns particle, physics and trigger contacts on this object into world positions and passes each
 * one to OnHit subscribers.
 */
namespace Ixrito.PixelBlood
{
	using System.Collections.Generic;
	using UnityEngine;

	public class OnBloodCollision : MonoBehaviour
	{
		//-------------------------------------------------------------------------------
#region MEMB_VAR
		//---public--- 	//---private--- 
		public System.Action<Vector3> OnHit;

		private int _totalEvents;
		private int _index;

		private List<ParticleCollisionEvent> _collisionEvents = new List<ParticleCollisionEvent>();

		private Vector3 _hit = Vector3.zero;
		#endregion Member Variables
		//-------------------------------------------------------------------------------
		//---public--- 	//---protected--- 	//---private--- 
//-------------------------------------------------------------------------------
#region PUBLIC_FUNCTION



//-------------------------------------------------------------------------------
#endregion PUBLIC_FUNCTION
//-------------------------------------------------------------------------------
//-------------------------------------------------------------------------------
#region PRIVATE_FUNCTION

		private void OnParticleCollision(GameObject other)
		{
			// Skips gathering collision events when nothing is subscribed.
			if (OnHit != null)
			{
				// Fills the reused list with this object's collision events from the colliding
				// particle system; the returned count bounds the loop.
				_totalEvents = other.GetComponent<ParticleSystem>().GetCollisionEvents(gameObject, _collisionEvents);

				_index = 0;
				while (_index < _totalEvents)
				{
					_hit = _collisionEvents[_index].intersection;
					OnHit(_hit);

					_index++;
				}
			}

		}

		void OnCollisionEnter(Collision collision)
		{
			if (OnHit != null)
			{
				// Sends the other object's position, not the contact point.
				_hit = collision.transform.position;
				OnHit(_hit);
			}
		}


		private void OnTriggerEnter(Collider other)
		{
			if (OnHit != null)
			{
				// As with physics collisions, the other collider's position is sent rather than a
				// contact point.
				_hit = other.transform.position;
				OnHit(_hit);
			}
		}
#endregion PRIVATE_FUNCTION
	}
}
