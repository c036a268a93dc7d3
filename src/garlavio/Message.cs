/*
 * Abstract base that every type sent through MessageDispatcher must derive from.
 */
namespace garlavio
{
    public abstract class Message
    {

	
    }

}
