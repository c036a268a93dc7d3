/*
 * Three outcomes of an ad show attempt: shown, no internet, or none available.
 */
using UnityEngine;

namespace garlavio
{
    public enum ShowAdResult
    {
        ShowUp,
        NoInternet,
        NoAds
    }
}
