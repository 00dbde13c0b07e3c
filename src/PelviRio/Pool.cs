/*
 * Static front end for a PoolBoss object pool. Init finds an existing PoolBoss or builds one from
 * the given prefab, then runs its setup once per run. LoadedFinished reports readiness only after
 * Init has run. The spawn and despawn calls forward to PoolBoss's static methods.
 */
using UnityEngine;
namespace PelviRio
{
    public class PoolManager
    {
        /// <summary>
        /// Static, so once set, later Init calls do nothing, even if the PoolBoss has since been
        /// destroyed.
        /// </summary>
        private static bool mInited = false;
        public static void Init(GameObject prefeb)
        {
            PoolBoss _curPoolBoss = GameObject.FindObjectOfType(typeof(PoolBoss)) as PoolBoss;
            if (!mInited)
            {
                if (_curPoolBoss == null)
                {
                    GameObject gameObject_poolBoss = GameObject.Instantiate(prefeb);
                    _curPoolBoss = gameObject_poolBoss.GetComponent<PoolBoss>();
                    // Keeps the pool object alive across scene loads.
                    if (_curPoolBoss != null)
                        GameObject.DontDestroyOnLoad(_curPoolBoss);
                    else
                        Debug.LogError("Init Pool Boss Error !");
                }
                _curPoolBoss.InitOnAwake();
                mInited = true;
            }
        }
        public static bool LoadedFinished(GameObject prefeb)
        {
            PoolBoss _curPoolBoss = GameObject.FindObjectOfType(typeof(PoolBoss)) as PoolBoss;
            if (mInited)
            {
                // A missing PoolBoss is rebuilt from the prefab here without calling InitOnAwake.
                if (_curPoolBoss == null)
                {
                    GameObject gameObject_poolBoss = GameObject.Instantiate(prefeb);
                    _curPoolBoss = gameObject_poolBoss.GetComponent<PoolBoss>();
                }
                if (_curPoolBoss != null)
                    return _curPoolBoss.InitReady();
            }
            return false;
        }
        public static Transform Spawn(string path, Vector3 pos, Quaternion rot,Transform parentTrans)
        {
            return PoolBoss.Spawn(path, pos, rot, parentTrans);
        }
        /// <summary>
        /// Without a parent, this overload calls SpawnInPool instead of Spawn.
        /// </summary>
        public static Transform Spawn(string path, Vector3 pos, Quaternion rot)
        {
            return PoolBoss.SpawnInPool(path, pos, rot);
        }
        public static Transform SpawnOutside(string path, Vector3 pos, Quaternion rot)
        {
            return PoolBoss.SpawnOutsidePool(path, pos, rot);
        }
        public static bool Despawn(Transform transform)
        {
            // Transforms the pool does not know are left untouched and give false.
            if (PoolBoss.PrefabIsInPool(transform))
            {
                PoolBoss.Despawn(transform);
                return true;
            }
            return false;
        }
        public static void DespawnAll()
        {
            PoolBoss.DespawnAllPrefabs();
        }
    }
}
