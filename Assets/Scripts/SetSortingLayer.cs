/*
 * Applies the set sorting layer and order to this object's MeshRenderer on Awake, or from the
 * component's context menu.
 */
using UnityEngine;

public class SetSortingLayer : MonoBehaviour {

	public int SortingOrder;
	public string SortingLayerName = "Default";

	void Awake() {
		Set();
	}
	
	[ContextMenu("Set")]
	public void Set() {
		gameObject.GetComponent<MeshRenderer>().sortingLayerName = SortingLayerName;
		gameObject.GetComponent<MeshRenderer>().sortingOrder = SortingOrder;

	}
}
