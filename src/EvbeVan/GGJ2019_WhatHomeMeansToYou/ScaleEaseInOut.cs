/*
 * Pulses the object's scale between two uniform sizes with an endless yoyo sine tween, which
 * restarts on every re-enable and is killed on disable.
 */
using DG.Tweening;
using UnityEngine;

namespace EvbeVan.GGJ2019_WhatHomeMeansToYou
{
    public class ScaleEaseInOut : MonoBehaviour
    {
        /// <summary>
        /// x and y bound the random duration of each yoyo leg, which is drawn again on every
        /// restart.
        /// </summary>
        [SerializeField] private Vector2 m_RandomizeTime;
        
        [Header("Settings")] [SerializeField] private float m_fromScale;
        [SerializeField] private float m_toScale;
        
        private bool m_isInit;
        
        private void Start()
        {
            m_isInit = true;

            NormalizeTween();
        }

        private void OnEnable()
        {
            // On first activation OnEnable runs before Start, so this flag stops the tween from
            // starting twice.
            if (m_isInit)
            {
                NormalizeTween();
            }
        }
        
        private void OnDisable()
        {
            transform.DOKill();
        }

        private void NormalizeTween()
        {
            transform.localScale = new Vector2(m_fromScale, m_fromScale);
            transform.DOScale( new Vector2(m_toScale, m_toScale), Random.Range(m_RandomizeTime.x, m_RandomizeTime.y)).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
        }
    }
}
