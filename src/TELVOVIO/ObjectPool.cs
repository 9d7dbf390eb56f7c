using System.Collections.Generic;
using UnityEngine;

namespace TELVOVIO.Engine
{
    // Reuses copies of prefabs, by prefab name. Pooled copies wait inactive under the pool.
    public class ObjectPool : Singleton<ObjectPool>
    {
        // The prefabs the pool knows from the start (set in the scene).
        public List<GameObject> _Prefabs = new List<GameObject>();

        private Dictionary<string, List<GameObject>> _Pooled = new Dictionary<string, List<GameObject>>();

        public void AddNewType(GameObject p_prefab)
        {
            if (FindPrefab(p_prefab.name) == null)
            {
                _Prefabs.Add(p_prefab);
            }
        }

        // An inactive pooled copy, activated, or else a new copy named like its prefab; null when no
        // prefab has that name.
        public GameObject GetObjectForType(string p_name)
        {
            GameObject prefab = FindPrefab(p_name);
            if (prefab == null)
            {
                return null;
            }
            List<GameObject> pooled;
            if (_Pooled.TryGetValue(p_name, out pooled))
            {
                while (pooled.Count > 0)
                {
                    GameObject obj = pooled[pooled.Count - 1];
                    pooled.RemoveAt(pooled.Count - 1);
                    if (obj != null)
                    {
                        obj.transform.parent = null;
                        obj.SetActive(true);
                        return obj;
                    }
                }
            }
            GameObject copy = (GameObject)Instantiate(prefab);
            copy.name = prefab.name;
            return copy;
        }

        // Deactivates the object and keeps it for reuse; false (and left as is) when no prefab has
        // its name.
        public bool PoolObject(GameObject p_obj)
        {
            if (FindPrefab(p_obj.name) == null)
            {
                return false;
            }
            List<GameObject> pooled;
            if (!_Pooled.TryGetValue(p_obj.name, out pooled))
            {
                pooled = new List<GameObject>();
                _Pooled.Add(p_obj.name, pooled);
            }
            p_obj.SetActive(false);
            p_obj.transform.parent = transform;
            if (!pooled.Contains(p_obj))
            {
                pooled.Add(p_obj);
            }
            return true;
        }

        private GameObject FindPrefab(string p_name)
        {
            foreach (GameObject prefab in _Prefabs)
            {
                if (prefab != null && prefab.name == p_name)
                {
                    return prefab;
                }
            }
            return null;
        }
    }
}
