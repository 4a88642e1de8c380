// Stand-in for the PoolManager plug-in: named pools of prefab instances that are reused.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName;
        public List<Transform> prefabs = new List<Transform>();
        readonly List<(Transform prefab, Transform instance)> instances = new List<(Transform, Transform)>();

        void Awake() => PoolManager.Pools[poolName] = this;

        // Reuses an inactive instance of the prefab or makes one; places and activates it.
        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
        {
            Transform prefab = prefabs.Find(p => p.name == prefabName);
            if (prefab == null)
                throw new ArgumentException("SpawnPool " + poolName + " has no prefab " + prefabName);
            var spawned = instances.Find(i => i.prefab == prefab && i.instance != null && !i.instance.gameObject.activeSelf).instance;
            if (spawned == null)
            {
                spawned = (Transform)Instantiate(prefab, pos, rot);
                spawned.parent = transform;
                instances.Add((prefab, spawned));
            }
            spawned.gameObject.SetActive(true);
            spawned.position = pos;
            spawned.rotation = rot;
            return spawned;
        }

        public void Despawn(Transform instance) => instance.gameObject.SetActive(false);
    }
}
