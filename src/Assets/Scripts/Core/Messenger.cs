/*
 * A string-keyed event hub that keeps one multicast delegate per key. Subscribe combines the new
 * handler with any existing one, starting from null for a new key. Publish calls the handlers
 * synchronously in subscription order, and does nothing for a key with no handlers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Messenger : MonoBehaviour
{
    public static Messenger instance;
    private readonly Dictionary<string, Action<Message>> _handlers = new Dictionary<string, Action<Message>>();

    private void Awake()
    {
        instance = this;
    }

    public void Subscribe(string key, Action<Message> handler)
    {
        Action<Message> handlers;
        _handlers.TryGetValue(key, out handlers);
        // Subscribing the same handler twice means it is called twice per Publish.
        _handlers[key] = handlers + handler;
    }

    public void Unsubscribe(string key, Action<Message> handler)
    {
        Action<Message> handlers;
        if (_handlers.TryGetValue(key, out handlers))
        {
            // This removes the last matching subscription. Removing the only one leaves null under
            // the key, which Publish checks for.
            _handlers[key] = handlers - handler;
        }
    }

    public void Publish(string key, Message message)
    {
        Action<Message> handlers;
        if (_handlers.TryGetValue(key, out handlers) && handlers != null)
        {
            handlers(message);
        }
    }
}
