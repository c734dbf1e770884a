/*
 * Each frame, eases localScale toward (5, 5, 1) when ScaleUp is set, otherwise toward zero.
 */
using UnityEngine;

public class Scaler : MonoBehaviour
{
    public bool ScaleUp;

    private Vector3 _scale;

    private void Start()
    {
        if(ScaleUp)
        {
            _scale = new Vector3(5f, 5f, 1f);
        }
        else
        {
            _scale = Vector3.zero;
        }
    }

    private void Update()
    {
        // Covers a deltaTime fraction of the remaining gap each frame (about 1.7% at 60 fps), so
        // it approaches the target without landing on it exactly.
        transform.localScale = Vector3.Lerp(transform.localScale, _scale, Time.deltaTime);
    }
}
