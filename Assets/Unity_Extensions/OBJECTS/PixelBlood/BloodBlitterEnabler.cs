/*
 * Publishes the inspector gradient through the static BloodColor field when the object starts, so
 * it can be read without a reference to this component.
 */
namespace Ixrito.PixelBlood
{
	using UnityEngine;

	public class BloodBlitterEnabler : MonoBehaviour
	{
		//-------------------------------------------------------------------------------
#region MEMB_VAR
		//---public--- 	//---private--- 
		[SerializeField]
		private Gradient _bloodColor;

		public static Gradient BloodColor;

		private BloodBlitterManager[] _managers;
		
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
		private void Start()
		{
			// The static field holds one gradient, so if several enablers start, the last one to
			// start sets the value.
			BloodColor = _bloodColor;
		}
#endregion PRIVATE_FUNCTION
	}
}
