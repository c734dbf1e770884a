/*
 * Start and Update are empty, so attaching this component changes nothing.
 */
using UnityEngine;

public class RagdollForceTransfer : MonoBehaviour
{
	private void Start ()
	{
	
	}
	
	private void Update ()
	{
	
	}
}
