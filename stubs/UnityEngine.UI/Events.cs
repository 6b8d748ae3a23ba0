// Stand-in for Unity's UnityEngine.Events: only UnityAction<T> is used (by the pool helpers' constructors).
namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);
}
