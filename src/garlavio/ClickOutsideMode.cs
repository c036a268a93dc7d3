/*
 * Declares three named modes for a click outside; the enum holds no behaviour.
 */
using UnityEngine;

namespace garlavio
{
    public enum ClickOutsideMode
    {
        Unable,
        Clickable,
        ClickToDismiss
    }
}
