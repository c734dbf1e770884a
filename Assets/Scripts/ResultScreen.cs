/*
 * Shows end-of-round statistics: SetResults writes each of eight integers as plain text into its
 * own TextMesh, assigned in the inspector.
 */
using UnityEngine;

public class ResultScreen : MonoBehaviour
{
    [SerializeField]
    TextMesh _score;
    [SerializeField]
    TextMesh _zombiesKilled;
    [SerializeField]
    TextMesh _limbsCut;
    [SerializeField]
    TextMesh _perfect;
    [SerializeField]
    TextMesh _highestCombo;
    [SerializeField]
    TextMesh _headsFirst;
    [SerializeField]
    TextMesh _goldBones;
    [SerializeField]
    TextMesh _highScore;

	void Start () 
    {
	
	}

	void Update () 
    {
	
	}

    /// <summary>
    /// Parameters map to fields by position; for example, headFirst fills _headsFirst. Every
    /// TextMesh field must be assigned before this is called, and numbers get default ToString
    /// formatting.
    /// </summary>
    public void SetResults(int score,
                            int zombiesKilled,
                            int limbsCut,
                            int perfect,
                            int highestCombo,
                            int headFirst,
                            int goldBones,
                            int highScore)
    {
        _score.text = score.ToString();
        _zombiesKilled.text = zombiesKilled.ToString();
        _limbsCut.text = limbsCut.ToString();
        _perfect.text = perfect.ToString();
        _highestCombo.text = highestCombo.ToString();
        _headsFirst.text = headFirst.ToString();
        _goldBones.text = goldBones.ToString();
        _highScore.text = highScore.ToString();
    }
}
