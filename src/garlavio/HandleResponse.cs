/*
 * Generic callback that receives one response of type R and returns nothing.
 */
using UnityEngine;

namespace garlavio
{
    public delegate void HandleResponse<R>(R response);
}
