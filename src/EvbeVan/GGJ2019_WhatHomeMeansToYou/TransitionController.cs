/*
 * Singleton that plays a half-second glitch transition and then runs a stored callback. While the
 * glitch runs, the raycast blocker is on, which is also what isTransitioning reports.
 * PanelController passes its panel switch here so the switch happens after the effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace EvbeVan.GGJ2019_WhatHomeMeansToYou {

	public class TransitionController : GenericSingleton<TransitionController> {

		[SerializeField] Image m_raycastBlocker = null;
		[SerializeField] Image m_ImageComponent = null;

		System.Action m_TransitionAction;

		public bool isTransitioning { get { return m_raycastBlocker.enabled; } }

		void Start() {
			m_raycastBlocker.enabled = false;
			m_ImageComponent.gameObject.SetActive(false);
 		}

		public void InitTransition(System.Action _setActionAfter) {
			// Only one action is held. The coroutine reads the field when it finishes, not when it
			// starts.
			m_TransitionAction = _setActionAfter;
			StartCoroutine(TransitionSequence());
		}

		IEnumerator TransitionSequence() {
			GameController.instance.PlaySound(audioClips.snd_GlitchTransition, 1f);

			m_raycastBlocker.enabled = true;
			m_ImageComponent.gameObject.SetActive(true);


			PanelController.instance.TweakGlitch(0, 0, 0.5f, 0.1f, 0.5f);
			yield return new WaitForSeconds(0.5f);
			m_ImageComponent.gameObject.SetActive(false);

			PanelController.instance.TweakGlitch(0, 0, 0, 0, 0);
			m_raycastBlocker.enabled = false;
			// The glitch and blocker are cleared before the callback, so the new panel shows
			// without effects.
			m_TransitionAction();
		}
	}

}
