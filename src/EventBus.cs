using System;
using System.Reflection;
using System.Collections.Generic;


/**
  * EventBus
  * Post and response event.
  */

public class EventBus
{

    /// <summary>
    /// Pairs a registered target with one of its [Subscribe] methods, which is invoked through
    /// reflection.
    /// </summary>
    private class Observer
    {
        public readonly object target;
        public readonly MethodInfo method;

        public Observer(object target, MethodInfo method)
        {
            this.target = target;
            this.method = method;
        }

        public void send(object mesage)
        {
            // Exceptions thrown by the handler reach the caller wrapped by reflection.
            this.method.Invoke(target, new object[] { mesage });
        }
    }

    public EventBus()
    {
        observers = new Dictionary<Type, List<Observer>>();
        targets = new HashSet<object>();

    }
    // Observers object, each have array of method indirect. These methods of target have [Subscribe] attribute.
    // Obeservers is a dictionary<Type, list of observers>
    private readonly Dictionary<Type, List<Observer>> observers;
    /// <summary>
    /// Keeps register idempotent, so registering a target twice never adds its handlers twice.
    /// </summary>
    private readonly HashSet<object> targets;

    /**
     * Register observer
     * observer: represent for instance who listen event.
     */
    public void register(object target)
    {
        //if target is already registered
        if (targets.Contains(target))
        {
            return;
        }
        targets.Add(target);

        // GetMethods returns only public methods, so a private [Subscribe] method is never
        // registered.
        MethodInfo[] methods = target.GetType().GetMethods();//get methods

        foreach (var method in methods)
        {
            if (hasSubscribeAttribute(method))
            {
                ParameterInfo[] paras = method.GetParameters();
                // Methods with zero or several parameters are skipped without any warning.
                if (paras.Length == 1)
                {
                    Observer obs = new Observer(target, method);
                    List<Observer> observerList = getObserversByType(paras[0].ParameterType);
                    // When the type is already a key, the existing list is reused; otherwise a new
                    // list is created and stored.
                    if (observers.ContainsKey(paras[0].ParameterType))
                    {

                        observerList = observers[paras[0].ParameterType];
                    }
                    else
                    {
                        observerList = new List<Observer>();
                        observers.Add(paras[0].ParameterType, observerList);
                    }
                    observerList.Add(obs);
                }
            }

        }
    }

    private List<Observer> getObserversByType(Type myType)
    {
        return observers.ContainsKey(myType) ? observers[myType] : new List<Observer>();
    }

    /**
     * hasSubscribeAttribute
     * check this member have [Subscribe] attribute?
     * @ member The method is need to check
     */
    private bool hasSubscribeAttribute(MemberInfo m)
    {
        // Inherit is true, so the attribute is also found on an overriding method.
        return m.GetCustomAttributes(typeof(Subscribe), true).Length > 0;
    }

    /**
     * unregister observer
     * observer: represent for instance who listen event.
     */
    public void unregister(object target)
    {
        targets.Remove(target);

        foreach (KeyValuePair<Type, List<Observer>> item in observers)
        {
            // Iterates backwards so removing an entry does not shift the items still to be
            // visited.
            for (int i = item.Value.Count - 1; i >= 0; i--)
            {
                Observer observer = item.Value[i];
                if (observer.target == target)
                {
                    item.Value.Remove(observer);
                }
            }
        }

    }

    //When an event is post, call this method to send
    public void publish(object message)
    {
        // The lookup uses the exact runtime type, so a handler taking a base class or interface
        // never receives derived messages.
        List<Observer> obs = this.getObserversByType(message.GetType());
        if (obs != null)
        {
            // If a handler registers or unregisters during publish, the list changes
            // mid-enumeration and the foreach throws.
            foreach (Observer observer in obs)
            {
                observer.send(message);
            }
        }
    }

}
