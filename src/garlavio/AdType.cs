/*
 * Lists the three kinds of ad: interstitial, rewarded and banner.
 */
using UnityEngine;

namespace garlavio
{
    public enum AdType
    {
        Interstitial,
        Rewarded,
        Banner
    }
}
