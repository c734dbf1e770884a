/*
 * Enables one randomly chosen renderer variant and registers it, along with the matching top and
 * bottom sliced renderers, with the Sliceable and SlicedPart. The three arrays must align by
 * index, and the sliced arrays must be at least as long as _renderers.
 */
using UnityEngine;

public class RandomizeBodyPart : MonoBehaviour {

	[SerializeField]private Renderer[] _renderers;
	[SerializeField]private Sliceable _sliceable;

	[SerializeField]private SlicedPart _part;

	[SerializeField]private Renderer[] _slicedTopRenderers;
	[SerializeField]private Renderer[] _slicedBottomRenderers;

	// Use this for initialization
	void Start () {

		int index = Random.Range(0, _renderers.Length);
		_renderers[index].enabled = true;
		_sliceable.SetRenderer(_renderers[index], 0);

		_part.SetRenderer(_slicedTopRenderers[index], 0);
		_part.SetRenderer(_slicedBottomRenderers[index], 1);
	}
}
