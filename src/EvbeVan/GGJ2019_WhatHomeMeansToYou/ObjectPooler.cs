using System.Collections.Generic;
using UnityEngine;

namespace EvbeVan.GGJ2019_WhatHomeMeansToYou
{
    /// <summary>
    /// Hands out pooled objects by kind, reusing an inactive one before making a new one.
    /// </summary>
    public class ObjectPooler : GenericSingleton<ObjectPooler>
    {
        /// <summary>
        /// One prefab per PooledObjectsEnum value, in the enum's order.
        /// </summary>
        [SerializeField] private GameObject[] m_Prefabs;

        private Dictionary<PooledObjectsEnum, List<GameObject>> m_Pools = new Dictionary<PooledObjectsEnum, List<GameObject>>();

        public GameObject instance_create(PooledObjectsEnum _whichObject, Vector3 _position, Quaternion _rotation)
        {
            if (!m_Pools.ContainsKey(_whichObject))
            {
                m_Pools.Add(_whichObject, new List<GameObject>());
            }

            GameObject _getObject = m_Pools[_whichObject].Find(_pooled => !_pooled.activeSelf);
            if (_getObject == null)
            {
                _getObject = Instantiate(m_Prefabs[(int)_whichObject]);
                _getObject.SetActive(false);
                m_Pools[_whichObject].Add(_getObject);
            }

            // Placed before it is activated, so its OnEnable sees where it is.
            _getObject.transform.position = _position;
            _getObject.transform.rotation = _rotation;
            _getObject.SetActive(true);
            return _getObject;
        }

        public void instance_deactivate_all(PooledObjectsEnum _whichObject)
        {
            if (m_Pools.ContainsKey(_whichObject))
            {
                foreach (GameObject _pooled in m_Pools[_whichObject])
                {
                    _pooled.SetActive(false);
                }
            }
        }
    }
}
