/*
 * Parameterless callback that returns a bool to whoever invokes it.
 */
using UnityEngine;

namespace garlavio
{
    public delegate bool OnHandledPressBack();
}
