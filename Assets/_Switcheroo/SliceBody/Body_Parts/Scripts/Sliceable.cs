using System;
using UnityEngine;
using Ixrito.RightSlice;

public class Sliceable : MonoBehaviour, ISliceable
{
	public enum BODY_PART
	{
		HEAD,
		LEFT_UPPER_ARM,
		LEFT_LOWER_ARM,
		RIGHT_UPPER_ARM,
		RIGHT_LOWER_ARM,
		LEFT_UPPER_LEG,
		LEFT_LOWER_LEG,
		RIGHT_UPPER_LEG,
		RIGHT_LOWER_LEG,
		TORSO,
		PELVIS
	}

	public BODY_PART BodyPart;
	public bool IsBone;
	public bool FiletMode;
	public bool PassedThroughBoundsTrigger;
	public Rigidbody ReferenceBody;

	public Action<Sliceable> OnSliced;
	public Action OnHitFloor;
	public Action OnOffScreen;

	[SerializeField]
	private Renderer _renderer;

	private Collider _collider;
	private Rigidbody _body;
	private SlicedPart _slicedPart;

	void Awake()
	{
		_collider = GetComponent<Collider>();
		_body = GetComponent<Rigidbody>();
		_slicedPart = GetComponent<SlicedPart>();
		if (_renderer == null) {
			_renderer = GetComponent<Renderer>();
		}
	}

	public void SetRenderer(Renderer renderer, int index)
	{
		_renderer = renderer;
	}

	public void GoneOffScreen()
	{
		if (OnOffScreen != null) {
			OnOffScreen();
		}
	}

	public void Slice(Vector3 nearStart, Vector3 nearEnd, Vector3 farStart, Vector3 farEnd)
	{
		Vector3 cut = (farEnd - farStart).normalized;

		if (_collider != null) {
			_collider.enabled = false;
		}
		if (_renderer != null) {
			_renderer.enabled = false;
		}
		if (_slicedPart != null) {
			_slicedPart.Show(cut);
		}
		if (_body != null) {
			_body.isKinematic = false;
			_body.useGravity = true;
			_body.velocity = ReferenceBody != null ? ReferenceBody.velocity : Vector3.zero;
			_body.AddForceAtPosition(cut * SpawnZombie.SliceForce, transform.position, ForceMode.Impulse);
		}

		SplatterManager.RequestSplat(transform.position);

		if (OnSliced != null) {
			OnSliced(this);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == 9 && OnHitFloor != null) {
			OnHitFloor();
		}
	}
}
