/*
 * Event objects for the dispatcher: the base holds only an event type, and the generic subclasses
 * add one or two typed payload values, each defaulting to its type's default.
 */
using System;
using UnityEngine;

public class AppEvent
{
    public AppEvent(AppEventType type)
    {
        Type = type;
    }

    /// <summary>
    /// Only subclasses can reassign the type after construction.
    /// </summary>
    public AppEventType Type { get; protected set; }
}

public class AppEvent<T> : AppEvent
{
    public AppEvent(AppEventType type, T data = default(T)) : base(type)
    {
        Data = data;
    }

    public T Data { get; protected set; }
}

public class AppEvent<T1, T2> : AppEvent
{
    public AppEvent(AppEventType type, T1 first = default(T1), T2 second = default(T2)) : base(type)
    {
        First = first;
        Second = second;
    }

    public T1 First { get; protected set; }
    public T2 Second { get; protected set; }
}
