/*
 * Rocks the object about z by a sine of time, and each enable starts at a random phase between
 * -100 and 100 seconds.
 */
using UnityEngine;

namespace EvbeVan.GGJ2019_WhatHomeMeansToYou
{
    public class SwayAnimation : MonoBehaviour
    {
        [SerializeField] private float m_Amplitude;
        [SerializeField] private float m_Magnitude;
        
        private float m_currentTime;

        private void OnEnable()
        {
            m_currentTime = Random.Range(-100f, 100f);
            SetRotationSine();
        }

        private void Update()
        {
            m_currentTime += Time.deltaTime;
            SetRotationSine();
        }

        void SetRotationSine()
        {
            // m_Amplitude is the peak angle in degrees and m_Magnitude is in radians per second.
            // For example, 10 and 2 swing ±10° once every π seconds.
            transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Sin(m_currentTime * m_Magnitude) * m_Amplitude);
        }
    }
}
