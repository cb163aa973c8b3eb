// A stand-in for Unity Atoms' base atoms, not its code: events and variables.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityAtoms.BaseAtoms;

public class AtomEvent<T> : ScriptableObject
{
    private Action<T> listeners;
    private Action plainListeners;

    public void Register(Action<T> del) => listeners += del;
    public void Register(Action del) => plainListeners += del;
    public void Unregister(Action<T> del) => listeners -= del;
    public void Unregister(Action del) => plainListeners -= del;

    public void UnregisterAll() => (listeners, plainListeners) = (null, null);

    public void Raise(T item)
    {
        listeners?.Invoke(item);
        plainListeners?.Invoke();
    }
}

public class AtomVariable<T> : ScriptableObject
{
    /// <summary>
    /// Each variable gets its own Changed event here; in Unity Atoms it is an assigned event asset
    /// and can be null.
    /// </summary>
    public AtomEvent<T> Changed = new();
    private T current;

    public T Value
    {
        get => current;
        set => SetValue(value);
    }

    public void SetValue(T newValue)
    {
        if (!EqualityComparer<T>.Default.Equals(current, newValue))
        {
            current = newValue;
            Changed.Raise(newValue);
        }
    }
}

public class FloatEvent : AtomEvent<float> { }
public class IntEvent : AtomEvent<int> { }
public class Vector2Event : AtomEvent<Vector2> { }
public class FloatVariable : AtomVariable<float> { }
public class IntVariable : AtomVariable<int> { }
public class BoolVariable : AtomVariable<bool> { }
public class Vector2Variable : AtomVariable<Vector2> { }
public class Vector3Variable : AtomVariable<Vector3> { }
public class QuaternionVariable : AtomVariable<Quaternion> { }
