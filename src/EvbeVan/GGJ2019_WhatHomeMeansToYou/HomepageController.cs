/*
 * A typing screen where each key press reveals one more character of the text first placed in the
 * input field. Start copies that text, then NormalizeGameplay clears the field and reopens typing.
 * The reset runs again on each later enable. When the full text is shown, HomepageSequence locks
 * input, starts effects and music, and after 3.5 seconds switches to the SuperText panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DG.Tweening;

namespace EvbeVan.GGJ2019_WhatHomeMeansToYou {

	public class HomepageController : MonoBehaviour {

		string m_websiteToType;
		[SerializeField] TMP_InputField m_WebsiteField = null;
		int m_typeIndex;
		bool m_canType;
		bool m_isInit;

		void OnEnable() {
			if (m_isInit) {
				NormalizeGameplay();
			}
		}

		void Start() {
			// Must be read before NormalizeGameplay empties the field, or the target text would be
			// lost.
			m_websiteToType = m_WebsiteField.text;
			NormalizeGameplay();
			m_isInit = true;
		}

		void Update() {
			TypeMechanic();
		}

		// stop from going out early
		void TypeMechanic() {
			if (!m_canType) { return; }

			// Key presses while the left mouse button is held are ignored.
			if (Input.anyKeyDown && !Input.GetMouseButton(0)) {


				m_typeIndex++;
				m_WebsiteField.text = m_websiteToType.Substring(0, m_typeIndex);
				GameController.instance.PlayRandomSound(new audioClips[] { audioClips.snd_type1, audioClips.snd_type2, audioClips.snd_type3 }, 0.95f);


				if (m_typeIndex == m_websiteToType.Length) {
					// StartCoroutine runs the sequence up to its first yield right away, so
					// m_canType is already false before the next frame's key press.
					StartCoroutine("HomepageSequence");
				}
			}
		}

		void NormalizeGameplay() {
			GameController.instance.PlaySound(audioClips.snd_uiHit, 1f);

			PanelController.instance.TweakGlitch(0, 0, 0, 0, 0);

			m_WebsiteField.text = string.Empty;
			m_typeIndex = 0;
			m_canType = true;
		}

		IEnumerator HomepageSequence() {
			m_canType = false;

			PanelController.instance.FlashWhiteScreen(0.75f, 1);
			PanelController.instance.TweakGlitch(0.2f, 0, 0, 0.2f, 0.01f);
			GameController.instance.PlaySound(audioClips.snd_websiteStart, 1f);

			GameController.instance.PlayMusic(audioClips.mus_Memories);
			GameController.instance.SetMusicPitch = 0.5f;
			yield return new WaitForSeconds(3.5f);

			PanelController.instance.ChangePanel(Panels.SuperText, true);

			PanelController.instance.Panels[(int)Panels.SuperText].GetComponent<SuperTextController>().InitiateSuperText(0);
		}
		
	}

}
