/*
 * Cycles a sprite renderer through _frames, showing each for _frameTime seconds of unscaled time,
 * so it keeps animating when timeScale is 0. Releasing the button opens a store page and logs a
 * click event to both Unity Analytics and Firebase.
 */
using UnityEngine;
using UnityEngine.Analytics;
using Firebase.Analytics;

public class Promo : MonoBehaviour
{
    [SerializeField]
    private Sprite[] _frames;

    [SerializeField]
    private SpriteRenderer _renderer;

    [SerializeField]
    private PDTouch _button;

    private float _timeToDisplayNextFrame;
    private float _frameTime = 2f;
    /// <summary>
    /// Starting at -1, with the next-frame time at 0, makes the first Update show frame 0 at once.
    /// </summary>
    private int _currentFrame = -1;

    private void Start()
    {
        _button.OnUp += OnButton;
    }

    private void Update()
    {
        if (Time.unscaledTime >= _timeToDisplayNextFrame)
        {
            // Wraps around, for example with 3 frames: 0, 1, 2, 0.
            if (_currentFrame < (_frames.Length - 1))
            {
                _currentFrame++;
            }
            else
            {
                _currentFrame = 0;
            }

            _renderer.sprite = _frames[_currentFrame];
            _timeToDisplayNextFrame = Time.unscaledTime + _frameTime;
        }
    }

    private void OnButton()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.promo");
        Analytics.CustomEvent("PromoClicked");
        FirebaseAnalytics.LogEvent("PromoClicked");
    }
}
