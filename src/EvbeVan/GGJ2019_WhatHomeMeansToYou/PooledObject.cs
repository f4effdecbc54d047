using UnityEngine;

namespace EvbeVan.GGJ2019_WhatHomeMeansToYou
{
    /// <summary>
    /// An object that ObjectPooler hands out; an inactive one is free to be handed out again.
    /// </summary>
    public class PooledObject : MonoBehaviour
    {
        public void instance_destroy()
        {
            gameObject.SetActive(false);
        }
    }
}
