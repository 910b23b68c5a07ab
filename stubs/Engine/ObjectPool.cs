// Stand-in for the sObjectPool plug-in: Recycle takes an object off the scene (inactive) and keeps it in the pool for reuse.
using UnityEngine;

namespace sObjectPool
{
    public static class ObjectPool
    {
        public static readonly List<GameObject> Pooled = new();

        public static void Recycle(this Component obj)
        {
            obj.gameObject.SetActive(false);
            Pooled.Add(obj.gameObject);
        }
    }
}
