/*
 * Shows Google Mobile Ads interstitials through a polled state machine. ShowNonRewarded only sets
 * _show; the next Update in IDLE builds and loads a fresh interstitial, LOADING waits for the
 * loaded or failed event, SHOWING waits for the closed event, and Done destroys the ad and reports
 * to OnAdDone. The SDK handlers only set flags, which Update reads, so each step happens in a
 * Unity frame. Rewarded ads are not offered: RewardedReady returns false and ShowRewarded reports
 * failure at once.
 */
using System;
using UnityEngine;

using GoogleMobileAds;
using GoogleMobileAds.Api;

public class AdmobWrapper : AdWrapperBase
{
    private enum STATE { IDLE, LOADING, SHOWING};

    private STATE               _state;
    /// <summary>
    /// Consumed in IDLE; a request made while an ad is loading or showing stays set and starts
    /// another ad once the state returns to IDLE.
    /// </summary>
    private bool                _show;
    private bool                _adLoaded;
    private bool                _adFailed;
    private bool                _adClosed;
    private InterstitialAd      _interstitial;

    private string      _androidID = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";
    private string      _iosID = "YOUR_IOS_INTERSTITIAL_AD_UNIT_ID";

    public override bool IsAvailable() { return true; }

    public override void Init()
    {
        if ( OnInitialized != null )
        {
            OnInitialized( true );
        }
    }

    public override bool NonRewardedReady() { return true; }
    public override bool RewardedReady()    { return false; }

    public override void ShowNonRewarded()
    {
        _show = true;
    }
    public override void ShowRewarded()
    {
        if ( OnRewardedAdDone != null )
        {
            OnRewardedAdDone( false );
        }
    }

    private void ResetEvents()
    {
        _adLoaded = false;
        _adFailed = false;
        _adClosed = false;
    }

    private void OnDestroy()
    {
        if ( _interstitial != null )
        {
            _interstitial.Destroy();
            _interstitial = null;
        }
    }

    private void Update()
    {
        switch ( _state )
        {
            case STATE.IDLE:
            {
                if ( _show )
                {
                    _show = false;
                    // Clears flags left by the previous ad so a stale loaded or closed event
                    // cannot finish this one early.
                    ResetEvents();
                    if ( LoadAd() )
                        _state = STATE.LOADING;
                    else
                        Done();
                }
            }
            break;

            case STATE.LOADING:
            {
                if ( _adLoaded )
                {
                    // Checks the SDK's own loaded state as well as the event; if they disagree the
                    // request ends without showing anything.
                    if ( _interstitial.IsLoaded() )
                    {
                        _interstitial.Show();
                        _state = STATE.SHOWING;
                    }
                    else
                    {
                        Done();
                        _state = STATE.IDLE;
                    }
                }
                else if ( _adFailed || Application.platform == RuntimePlatform.WindowsEditor )
                {
                    Done();
                    _state = STATE.IDLE;
                }
            }
            break;

            case STATE.SHOWING:
            {
                if ( _adClosed )
                {
                    Done();
                    _state = STATE.IDLE;
                }
            }
            break;
        }
    }

    /// <summary>
    /// OnAdDone receives true whether the ad was shown, failed to load or could not be requested.
    /// </summary>
    private void Done()
    {
        if ( _interstitial != null )
        {
            _interstitial.Destroy();
            _interstitial = null;
        }
        if ( OnAdDone != null )
        {
            OnAdDone( true );
        }
    }

    private bool LoadAd()
    {
        bool    tried = false;
        // Any earlier interstitial is released before a new one replaces it.
        if ( _interstitial != null )
        {
            _interstitial.Destroy();
            _interstitial = null;
        }
        if ( Application.internetReachability != NetworkReachability.NotReachable )
        {
            // Android uses _androidID; every other platform, the editor included, uses _iosID.
            if ( Application.platform == RuntimePlatform.Android )
            {
                _interstitial = new InterstitialAd( _androidID );
            }
            else
            {
                _interstitial = new InterstitialAd( _iosID );
            }

            if ( _interstitial != null )
            {
                AdRequest           request;

                _interstitial.OnAdLoaded += new EventHandler<System.EventArgs>( HandleOnAdLoaded );
                _interstitial.OnAdFailedToLoad += new EventHandler<AdFailedToLoadEventArgs>( HandleOnAdFailedToLoad );
                _interstitial.OnAdOpening += new EventHandler<System.EventArgs>( HandleOnAdOpened );
                _interstitial.OnAdClosed += new EventHandler<System.EventArgs>( HandleOnAdClosed );
                _interstitial.OnAdLeavingApplication += new EventHandler<System.EventArgs>( HandleOnAdLeavingApplication );

                request = new AdRequest.Builder()
                    .Build();

                _interstitial.LoadAd( request );

                tried = true;
            }
        }
        return tried;
    }


    #region Handlers
    private void HandleOnAdLoaded( object sender, EventArgs args )
    {
        _adLoaded = true;
    }
    private void HandleOnAdFailedToLoad( object sender, AdFailedToLoadEventArgs args )
    {
        _adFailed = true;
    }
    private void HandleOnAdOpened( object sender, EventArgs args )
    {
    }
    private void HandleOnAdClosed( object sender, EventArgs args )
    {
        _adClosed = true;
    }
    private void HandleOnAdLeavingApplication( object sender, EventArgs args )
    {
    }
    #endregion
}
