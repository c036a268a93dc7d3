/*
 * Generic callback whose argument type is constrained to Message or its subclasses.
 */
using UnityEngine;

namespace garlavio
{
    public delegate void OnHandledMessage<T>(T msg) where T : Message;
}
