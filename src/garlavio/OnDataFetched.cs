/*
 * Generic callback handed one fetched value of type T, returning nothing.
 */
using UnityEngine;

namespace garlavio
{
    public delegate void OnDataFetched<T>(T data);
}
