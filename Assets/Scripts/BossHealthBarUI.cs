/*
 * Animates a bar's x scale toward the last value given to SetBar, so health changes slide rather
 * than jump.
 */
using UnityEngine;

public class BossHealthBarUI : MonoBehaviour
{
    [SerializeField]
    Transform _bar;
    float _targetScale;
    Vector3 _barScale = Vector3.one;
    public float Speed = 1;

    public void SetBar(float healthPercentage)
    {
        _targetScale = healthPercentage;
    }

    void Update()
    {
        if (_barScale.x != _targetScale)
        {
            // Each step moves Speed units per second and is clamped so it never passes the target.
            // From the initial 1 to 0.5 at Speed 1 takes half a second. y and z are always written
            // as 1.
            if(_barScale.x < _targetScale)
            {
                _barScale.x += Time.deltaTime * Speed;
                if(_barScale.x > _targetScale)
                {
                    _barScale.x = _targetScale;
                }
            }
            else
            {
                _barScale.x -= Time.deltaTime * Speed;
                if (_barScale.x < _targetScale)
                {
                    _barScale.x = _targetScale;
                }
            }

            _bar.localScale = _barScale;
        }
    }
}
