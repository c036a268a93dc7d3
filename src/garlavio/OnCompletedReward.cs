/*
 * Callback that reports a reward outcome as a single success flag.
 */
using UnityEngine;

namespace garlavio
{
    public delegate void OnCompletedReward(bool isSuccess);
}
