/*
 * Empty abstract MonoBehaviour that MessageDispatcher uses as its base class.
 */
using UnityEngine;

public abstract class BaseMessageDispatcher : MonoBehaviour
{	

}
