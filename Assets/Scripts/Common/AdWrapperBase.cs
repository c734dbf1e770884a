/*
 * Common contract for ad providers: callers check availability and readiness, call Init, then show
 * an ad and learn the outcome through the bool callbacks.
 */
using System;
using UnityEngine;

public abstract class AdWrapperBase : MonoBehaviour
{
    public Action<bool>     OnInitialized;
    public Action<bool>     OnAdDone;
    public Action<bool>     OnRewardedAdDone;

    abstract public bool IsAvailable();
    abstract public void Init();

    abstract public bool NonRewardedReady();
    abstract public bool RewardedReady();

    abstract public void ShowNonRewarded();
    abstract public void ShowRewarded();
}
