/*
 * Callback taking one optional object argument that is null when omitted.
 */
using UnityEngine;

namespace garlavio
{
    public delegate void DialogCallBack(object arg = null);
}
