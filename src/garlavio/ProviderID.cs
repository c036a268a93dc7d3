/*
 * Four ad provider identifiers, taking the implicit values zero through three.
 */
using UnityEngine;

namespace garlavio
{
    [SerializeField]
    public enum ProviderID
    {
        Admob,
        ChartBoost,
        UnityAd,
        Vungle
    }
}
