/*
 * Marker attribute: EventBus subscribes public one-parameter methods that carry it.
 */
using UnityEngine;

public class Subscribe : System.Attribute
{

}
