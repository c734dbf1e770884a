/*
 * Throws _body up and spins it in Start, then hands its motion to child bodies when toggled from
 * the Inspector. Launch makes them simulate with gravity, and on the next physics step it gives
 * them _body's velocities and freezes _body. Go does both in one step and leaves _body simulating.
 */
using UnityEngine;

public class TestForces : MonoBehaviour {

	public float Force;
	public ForceMode mode;
	public bool Launch;
	public bool Go;

	private bool _go = false;

	public GameObject Doll;

	private bool _launch = false;

	[SerializeField]
	private Rigidbody _body;


	// Use this for initialization
	void Start () {
	
		_body.AddForceAtPosition(new Vector3(0f,Force,0f),this.gameObject.transform.position,mode);
		// Torque is a fifth of Force about negative z, so Force 50 gives -10.
		_body.AddTorque(new Vector3(0f,0f,-Force/5),mode);
	}
	
	// Update is called once per frame
	void FixedUpdate () {

		if (_go) {
			_go = false;
			Go = true;
		} else if (Go) {
			Go = false;

			Rigidbody[] r = this.GetComponentsInChildren<Rigidbody>();
			for (int i = 0;i < r.Length;i++) {
				if (r[i] != _body) {
					// Only child bodies whose object name starts with 'B' are affected, and _body
					// itself is excluded.
					if ((r[i].gameObject).name[0].Equals('B')) {
						r[i].isKinematic = false;
						r[i].useGravity = true;
						r[i].velocity = _body.velocity;
						r[i].angularVelocity = _body.angularVelocity;
					}
				}
			}

		} else if (Launch) {
			Launch = false;
			_launch = true;
			Rigidbody[] r = this.GetComponentsInChildren<Rigidbody>();
			for (int i = 0;i < r.Length;i++) {
				if (r[i] != _body) {
					if ((r[i].gameObject).name[0].Equals('B')) {
						r[i].isKinematic = false;
						r[i].useGravity = true;
					}
				}
			}

		} else if (_launch) {
			_launch = false;

			Rigidbody[] r = this.GetComponentsInChildren<Rigidbody>();
			for (int i = 0;i < r.Length;i++) {
				if (r[i] != _body) {
					if ((r[i].gameObject).name[0].Equals('B')) {
						r[i].velocity = _body.velocity;
						r[i].angularVelocity = _body.angularVelocity;
					}
				}
			}
			_body.isKinematic = true;
			_body.useGravity = false;
		}
	}
}
