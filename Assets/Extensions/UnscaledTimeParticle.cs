using UnityEngine;

public class UnscaledTimeParticle : MonoBehaviour {
	private ParticleSystem _particle;
	
	// Use this for initialization
	void Start () {
		_particle = GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () {
		// When time is scaled, step the particles by real elapsed time instead.
		if (Time.timeScale != 1)
			_particle.Simulate(Time.unscaledDeltaTime, true, false);
	}
}
