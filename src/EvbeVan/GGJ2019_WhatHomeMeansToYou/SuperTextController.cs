using System.Collections;
using UnityEngine;
using DG.Tweening;
using TMPro;

namespace EvbeVan.GGJ2019_WhatHomeMeansToYou
{
    public class SuperTextController : MonoBehaviour
    {
        [SerializeField] private CanvasGroup m_SuperTextCanvasGroup;
        [SerializeField] private TextMeshProUGUI m_TextComponent;
        [SerializeField] private SuperTextStruct[] m_SuperTexts;
        
        private Panels m_currentGoToPanel;

        /// <summary>
        /// Entry 0 starts whenever the panel is shown; a caller may then pick another entry.
        /// </summary>
        private void OnEnable()
        {
            InitiateSuperText(0);
        }

        /// <summary>
        /// _getIndex must be within m_SuperTexts. Text and target panel are set before the
        /// coroutine starts, so the sequence reads them. A running sequence is replaced.
        /// </summary>
        public void InitiateSuperText(int _getIndex)
        {
            GenericSingleton<PanelController>.instance.TweakGlitch(0f, 0f, 0f, 0f, 0f);
            var _getSuperText = m_SuperTexts[_getIndex];
            m_TextComponent.text = _getSuperText.SuperText;
            m_currentGoToPanel = _getSuperText.ProceedToPanel;
            StopCoroutine("SuperTextSequence");
            StartCoroutine("SuperTextSequence");
        }

        /// <summary>
        /// Total 6 s: 1 s wait, 0.5 s fade in, 3 s hold, 0.5 s fade out, 1 s wait, then the panel
        /// change.
        /// </summary>
        IEnumerator SuperTextSequence()
        {
            m_SuperTextCanvasGroup.alpha = 0f;
            yield return new WaitForSeconds(1f);

            var _fadeTween = m_SuperTextCanvasGroup.DOFade(1f, 0.5f).SetEase(Ease.Linear);
            
            yield return _fadeTween.WaitForCompletion();

            yield return new WaitForSeconds(3f);

            _fadeTween = m_SuperTextCanvasGroup.DOFade(0f, 0.5f).SetEase(Ease.Linear);

            yield return _fadeTween.WaitForCompletion();
            
            yield return new WaitForSeconds(1f);
            
            // The second argument is false only when the target is WhatIsHome.
            GenericSingleton<PanelController>.instance.ChangePanel(m_currentGoToPanel, m_currentGoToPanel != Panels.WhatIsHome);
        }
    }
}
