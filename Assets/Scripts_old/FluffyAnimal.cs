/*
 * Gives an animal a random look at start by pointing its six body-part renderers at the meshes of
 * one of several serialized mesh sets.
 */
using UnityEngine;
using System;

public class FluffyAnimal : MonoBehaviour {

	[Serializable]
	struct BodyMeshes
	{
		public Mesh Head;
		public Mesh Torso;
		public Mesh LeftArm;
		public Mesh RightArm;
		public Mesh LeftFoot;
		public Mesh RightFoot;
	}

	[SerializeField]
	SkinnedMeshRenderer _head;

	[SerializeField]
	SkinnedMeshRenderer _torso;

	[SerializeField]
	SkinnedMeshRenderer _leftArm;

	[SerializeField]
	SkinnedMeshRenderer _rightArm;

	[SerializeField]
	SkinnedMeshRenderer _leftFoot;

	[SerializeField]
	SkinnedMeshRenderer _rightFoot;

	[SerializeField]
	BodyMeshes[] _bodies;

	// Use this for initialization
	void Start () {
		// Integer Random.Range excludes the maximum, so with 3 sets the index is 0, 1 or 2.
		SetBody(UnityEngine.Random.Range(0, _bodies.Length));
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// All six renderers switch to the same set, so parts never mix between sets.
	/// </summary>
	void SetBody(int bodyIndex)
	{
		_head.sharedMesh = _bodies[bodyIndex].Head;
		_torso.sharedMesh = _bodies[bodyIndex].Torso;
		_leftArm.sharedMesh = _bodies[bodyIndex].LeftArm;
		_rightArm.sharedMesh = _bodies[bodyIndex].RightArm;
		_leftFoot.sharedMesh = _bodies[bodyIndex].LeftFoot;
		_rightFoot.sharedMesh = _bodies[bodyIndex].RightFoot;
	}
}
