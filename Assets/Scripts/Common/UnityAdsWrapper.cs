/*
 * Adapts the Unity Ads API to AdWrapperBase with two placement ids, one for plain and one for
 * rewarded video. Each show first checks readiness; when the placement is not ready, the handler
 * is called directly with ShowResult.Failed, so the caller still gets a result.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsWrapper : AdWrapperBase
{
    private string      _nonRewardedID = "video";
    private string      _rewardedID = "rewardedVideo";

    public override bool IsAvailable() { return true; }

    /// <summary>
    /// Init does no setup of its own and reports success immediately.
    /// </summary>
    public override void Init()
    {
        if ( OnInitialized != null )
        {
            OnInitialized( true );
        }
    }

    public override bool NonRewardedReady()
    {
        return Advertisement.IsReady( _nonRewardedID );
    }

    public override bool RewardedReady()
    {
        return Advertisement.IsReady( _rewardedID );
    }

    public override void ShowNonRewarded()
    {
        if ( Advertisement.IsReady( _nonRewardedID ) )
        {
            Advertisement.Show(
                _nonRewardedID,
                new ShowOptions{ resultCallback = AdDoneHandler } );
        }
        else
        {
            AdDoneHandler( ShowResult.Failed );
        }
    }

    public override void ShowRewarded()
    {
        if ( Advertisement.IsReady( _rewardedID ) )
        {
            Advertisement.Show(
                _rewardedID,
                new ShowOptions{ resultCallback = RewardedAdDoneHandler } );
        }
        else
        {
            RewardedAdDoneHandler( ShowResult.Failed );
        }
    }

    private void AdDoneHandler( ShowResult result )
    {
        if ( OnAdDone != null )
        {
            // Only Finished counts as success; Skipped and Failed both report false.
            OnAdDone( result == ShowResult.Finished );
        }
    }

    private void RewardedAdDoneHandler( ShowResult result )
    {
        if ( OnRewardedAdDone != null )
        {
            OnRewardedAdDone( result == ShowResult.Finished );
        }
    }
}
