/*
 * Base for pooled MonoBehaviours. Two flags tell MonoRecyclablePool whether an object may be
 * handed out again (recyclable, off by default) and whether lookups can see it (exposed, on by
 * default). The setters return this so calls can be chained, and subclasses implement the init and
 * reset hooks that the pool calls.
 */
using System;
using UnityEngine;

public abstract class MonoRecyclableObject : MonoBehaviour, IDisposable
{
    private bool _is_recyclable = false;
    public bool is_recyclable
    {
        get
        {
            return this._is_recyclable;
        }
    }

    public MonoRecyclableObject SetRecyclable()
    {
        this._is_recyclable = true;
        return this;
    }

    public MonoRecyclableObject SetUnrecyclable()
    {
        this._is_recyclable = false;
        return this;
    }

    private bool _is_exposed = true;
    public bool is_exposed
    {
        get
        {
            return _is_exposed;
        }
    }

    public MonoRecyclableObject SetExposed()
    {
        this._is_exposed = true;
        return this;
    }

    public MonoRecyclableObject SetUnexposed()
    {
        this._is_exposed = false;
        return this;
    }
    public virtual void Dispose()
    {
    }

    public abstract void IRecycledInit(object arg = null);
    public abstract void IRecycledReset(object arg = null);
}
