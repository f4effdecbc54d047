using UnityEngine;

namespace EvbeVan.GGJ2019_WhatHomeMeansToYou
{
    /// <summary>
    /// Base of the scene's one-of-a-kind controllers: instance gives the one T in the scene.
    /// </summary>
    public class GenericSingleton<T> : MonoBehaviour where T : Component
    {
        private static T m_instance;

        public static T instance
        {
            get
            {
                // Found once and kept until that object is destroyed.
                if (m_instance == null)
                {
                    m_instance = FindObjectOfType<T>();
                }
                return m_instance;
            }
        }
    }
}
