using System;
using System.Collections.Generic;

/// <summary>
/// Passes the picture-puzzle windows' events, by EventName, to the handlers added for them.
/// </summary>
public static class EventDispatcher
{
    public delegate void Handler(params object[] args);

    private static Dictionary<EventName, Handler> mHandlers = new Dictionary<EventName, Handler>();

    public static void Add(EventName name, Handler handler)
    {
        Handler handlers;
        mHandlers.TryGetValue(name, out handlers);
        mHandlers[name] = handlers + handler;
    }

    /// <summary>
    /// Calls the handlers added for name, in the order they were added; an event without handlers
    /// is dropped. A handler whose component has been destroyed is removed instead of called.
    /// </summary>
    public static void SendEvent(EventName name, params object[] args)
    {
        Handler handlers;
        if (!mHandlers.TryGetValue(name, out handlers) || handlers == null)
        {
            return;
        }

        foreach (Handler handler in handlers.GetInvocationList())
        {
            UnityEngine.Object owner = handler.Target as UnityEngine.Object;
            if (!ReferenceEquals(owner, null) && owner == null)
            {
                mHandlers[name] -= handler;
                continue;
            }
            handler(args);
        }
    }
}
