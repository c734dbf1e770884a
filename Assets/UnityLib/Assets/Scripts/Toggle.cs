/*
 * Shows one of two renderer groups: SetOn(true) turns every _off renderer off and every _on one
 * on, and false does the reverse.
 */
using UnityEngine;

public class Toggle : MonoBehaviour {
	[SerializeField] private Renderer[] _on;
	[SerializeField] private Renderer[] _off;
	
	public void SetOn(bool on)
	{
		if (on) {
			for (int i=0;i<_off.Length;++i) {
				_off[i].enabled = false;
			}
			for (int i=0;i<_on.Length;++i) {
				_on[i].enabled = true;
			}
		} else {
			for (int i=0;i<_on.Length;++i) {
				_on[i].enabled = false;
			}
			for (int i=0;i<_off.Length;++i) {
				_off[i].enabled = true;
			}
		}
	}
}
