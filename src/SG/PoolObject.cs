/*
 * Marker component holding an object's pool name and pooled flag.
 */
using UnityEngine;

namespace SG
{
    [DisallowMultipleComponent]
    [AddComponentMenu("")]
    public class PoolObject : MonoBehaviour
    {
        public string poolName;
        public bool    isPooled;
    }
}
