/*
 * Receives a slice through ISliceable and forwards its near and far start and end points to
 * whatever is subscribed to OnSlice. It then plays the animal-hit sound, even when nobody is
 * subscribed.
 */
using UnityEngine;
using Ixrito.RightSlice;

public class FluffySlicable : MonoBehaviour, ISliceable {

	public delegate void SliceEvent(
		Vector3 nearStart,
		Vector3 nearEnd,
		Vector3 farStart,
		Vector3 farEnd);

	/// <summary>
	/// A plain delegate field, so owners add and remove handlers with += and -=.
	/// </summary>
	public SliceEvent OnSlice;

	public bool PassedThroughBoundsTrigger;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Slice(Vector3 nearStart, Vector3 nearEnd, Vector3 farStart, Vector3 farEnd)
    {
		if (OnSlice != null)
		{
			OnSlice(nearStart, nearEnd, farStart, farEnd);
		}

		SoundManager.Play(SoundManager.SOUND.ANIMAL_HIT);
    }
}
