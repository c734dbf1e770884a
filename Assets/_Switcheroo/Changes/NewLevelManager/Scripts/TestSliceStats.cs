/*
 * Rebuilds a debug text every frame, one line per body part in the form name: count/target, using
 * the session counts and targets from SliceStats.
 */
using UnityEngine;

public class TestSliceStats : MonoBehaviour
{
    [SerializeField]
    private TextMesh _text;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        _text.text = string.Empty;
        for (int i = 0; i < ZombieSlicerNinjaCraft.SliceStats.SessionStats.Length; i++)
        {
            _text.text += ((Sliceable.BODY_PART)i).ToString() + ": " + ZombieSlicerNinjaCraft.SliceStats.SessionStats[i] +
                "/" + ZombieSlicerNinjaCraft.SliceStats.Targets[i] + "\n";
        }
    }
}
