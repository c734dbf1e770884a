using UnityEngine;

/// <summary>
/// Needed for those devices which don't have a back navigation button and 
/// where we don't want the user stuck on a "main menu" without an easy way out.
/// </summary>
public class FastQuitter : MonoBehaviour
{
    private bool quitting = false;

	// Update is called once per frame
	void Update () {
        // The flag stops Quit from being requested again while the app is closing. Unity also
        // reports the Android back button as Escape.
        if (!quitting && Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("QUIT");
            quitting = true;
            Application.Quit();
        }
	}
}
