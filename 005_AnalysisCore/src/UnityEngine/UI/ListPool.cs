/*
 * Keeps one shared pool of List<T> per element type; Get and Release pass straight to that pool,
 * which is given a callback that clears each list.
 */
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    internal static class ListPool<T>
    {
        private static readonly global::ObjectPool<List<T>> s_ListPool = new global::ObjectPool<List<T>>(null, l => l.Clear());

        public static List<T> Get()
        {
            return s_ListPool.Get();
        }

        public static void Release(List<T> toRelease)
        {
            s_ListPool.Release(toRelease);
        }
    }
}
