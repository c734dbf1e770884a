using UnityEngine;

public class BodyPart : MonoBehaviour {

	[SerializeField]private Mesh[] _meshes;
	[SerializeField]private SkinnedMeshRenderer _renderer;


	// Use this for initialization
	void Start () {

		// _meshes must contain at least one mesh.
		_renderer.sharedMesh = _meshes[0];
	}
	
	// Update is called once per frame
	void Update () {
	
	}


}
