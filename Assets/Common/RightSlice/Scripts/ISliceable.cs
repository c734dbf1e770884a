/*
 * Lets objects receive a cut given near and far segment endpoints.
 */
using UnityEngine;

namespace Ixrito.RightSlice
{
		public interface ISliceable
		{
				void Slice (Vector3 nearStart, Vector3 nearEnd, Vector3 farStart, Vector3 farEnd);
		}
}
