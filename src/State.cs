/*
 * Base state that lets listeners subscribe to two events and fires them on request, one without
 * arguments and one passing a GameObject.
 */
using UnityEngine;

public class State 
{
    public delegate void Handler();
    public event Handler handler;

    public delegate void HandlerWithObject(GameObject currentObject);
    public event HandlerWithObject handlerWithObject;

    public State()
    {

    }

    public void Set()
    {
        // Skips firing when no listener is subscribed, since invoking a null event throws.
        if (handler != null)
        {
            handler();
        }
    }

    public void SetWithObject(GameObject currentObject)
    {
        if (handlerWithObject != null)
        {
            handlerWithObject(currentObject);
        }
    }
}
