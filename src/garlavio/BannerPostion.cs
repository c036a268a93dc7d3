/*
 * Names the two screen edges a banner can be placed at.
 */
using UnityEngine;

namespace garlavio
{
    public enum BannerPostion
    {
        Top,
        Bottom
    }
}
