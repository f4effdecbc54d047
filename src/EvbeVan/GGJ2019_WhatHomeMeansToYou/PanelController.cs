/*
 * Singleton for the presentation layer. It keeps the list of panel objects and switches the active
 * one, either directly or through TransitionController. It also drives a fading white flash
 * overlay, the analog and digital glitch settings, and the main camera's background colour.
 * Minigames and other controllers call these shared effects.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

namespace EvbeVan.GGJ2019_WhatHomeMeansToYou
{
	public class PanelController : GenericSingleton<PanelController> {
		

		[SerializeField] bool m_transitionEnabled = false;
		[SerializeField] CanvasGroup m_WhiteScreen = null;

		Panels m_CurrentPanel;

		[Header("Glitch effect")]
		[SerializeField] Kino.AnalogGlitch m_AnalogGlitch = null;
		[SerializeField] Kino.DigitalGlitch m_DigitalGlitch = null;

		[SerializeField] List<GameObject> m_Panels = new List<GameObject>();
		public Panels CurrentPanel { get { return m_CurrentPanel; } set { m_CurrentPanel = value; } }

		public List<GameObject> Panels { get { return m_Panels; } }
		public void ResetPanels() {
			m_Panels.Clear();

			// Every child except the last two becomes a panel, all disabled at first. The Panels
			// enum is used as an index into this list, so child order must match it.
			for (int i = 0; i < transform.childCount-2; i++) {
				m_Panels.Add(transform.GetChild(i).gameObject);
				m_Panels[i].SetActive(false);
			}
			
			m_Panels[0].SetActive(true);
		}

		// change panel to designated panel with delay
		public void ChangePanel(Panels _whichPanel, bool _bypassTransition = false) {
			// The callback hides the old panel and its gameplay objects before switching and
			// showing the new ones.
			System.Action callBackAction = () =>
			{
				setCurrentPanelEnabled(false);
				m_CurrentPanel = _whichPanel;
				setCurrentPanelEnabled(true);
			};

			if (m_transitionEnabled && !_bypassTransition) {
				// With transitions on, the switch happens only when the transition's glitch ends.
				// Otherwise it happens in the same call.
				TransitionController.instance.InitTransition(callBackAction);
			} else {
				callBackAction();
			}
		}

		void setCurrentPanelEnabled(bool _toEnable) {
			m_Panels[((int)m_CurrentPanel)].SetActive(_toEnable);
			GameplayObjects.instance.setGameplayObjectEnabled(m_CurrentPanel, _toEnable);
		}

		public void FlashWhiteScreen(float _alpha = 0.5f, float _fadeDelay = 0.5f) {
			m_WhiteScreen.alpha = _alpha;
			// Killing the running fade lets a new flash restart from its own alpha instead of
			// fighting an older tween.
			m_WhiteScreen.DOKill();
			m_WhiteScreen.DOFade(0, _fadeDelay).SetEase(Ease.Linear);
		}

		/// <summary>
		/// The first four arguments go to the analog glitch. The fifth sets the digital glitch
		/// intensity. All zero turns the effect off.
		/// </summary>
		public void TweakGlitch(float _scanLineGitter = 0, float _verticalJump = 0, float _horizontalShake = 0, float _colorDrift = 0, float _fringeIntensity = 0) {
			m_AnalogGlitch.scanLineJitter = _scanLineGitter;
			m_AnalogGlitch.verticalJump = _verticalJump;
			m_AnalogGlitch.horizontalShake = _horizontalShake;
			m_AnalogGlitch.colorDrift = _colorDrift;
			m_DigitalGlitch.intensity = _fringeIntensity;
		}

		public void setCameraBkgColor(string _hexCode) {
			Color _setColor;
			// Callers pass hex without '#'. Eight digits include alpha, so "FE960100" is fully
			// transparent.
			ColorUtility.TryParseHtmlString("#" + _hexCode, out _setColor);
			Camera.main.backgroundColor = _setColor;
		}
	}





}
