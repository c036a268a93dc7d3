/*
 * Callback reporting a ShowAdResult plus an optional provider, null when omitted.
 */
using UnityEngine;

namespace garlavio
{
    public delegate void OnInterstitialResult(ShowAdResult result, ProviderID? providerId = null);
}
