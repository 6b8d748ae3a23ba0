/*
 * Keeps a list of pooled MonoRecyclableObjects and finds reusable entries by their flags. Lookups
 * scan in insertion order, drop entries that Unity reports as destroyed, and return the first
 * match or null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MonoRecyclablePool<T> : IDisposable where T : MonoRecyclableObject
{
    public List<T> object_list = new List<T>();

    public MonoRecyclablePool()
    {
        object_list = new List<T>();
    }

    public T GetExposedObject(Func<T, bool> filter)
    {
        for (int i = 0; i < object_list.Count; i++)
        {
            if (object_list[i] == null)
            {
                object_list.RemoveAt(i);
                i--;
                continue;
            }
            if (object_list[i].is_exposed && filter(object_list[i]))
            {
                return object_list[i];
            }
        }
        return null;
    }

    public T GetRecyclableObject()
    {
        for (int i = 0; i < object_list.Count; i++)
        {
            if (object_list[i] == null)
            {
                object_list.RemoveAt(i--);
                continue;
            }
            if (object_list[i].is_recyclable)
            {
                // Reset runs before the object is handed out, but its recyclable flag stays set,
                // so the caller must clear it or the next call returns the same object.
                object_list[i].IRecycledReset();
                return object_list[i];
            }
        }
        return null;
    }

    public T Add(T o)
    {
        this.object_list.Add(o);
        return o;
    }


    public T AddWithIRecycledInit(T o)
    {
        // Init runs before the object joins the list; Add skips this step.
        o.IRecycledInit();
        this.object_list.Add(o);
        return o;
    }

    public void Dispose()
    {
        for (int i = 0; i < object_list.Count; i++)
        {
            if (object_list[i] != null)
            {
                object_list[i].Dispose();
            }
        }

        object_list.Clear();
    }
}
