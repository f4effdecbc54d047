/*
 * A pooled particle effect that picks a random blend mode from its list, if any, each time it is
 * enabled. It returns itself to the pool after the particle system's duration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Kino;

namespace EvbeVan.GGJ2019_WhatHomeMeansToYou {

	public class ParticleScript : PooledObject {

		[SerializeField] ParticleSystem m_ParticleSystem = null;

		[Header("Blend Modes")]
		[SerializeField] BlendModes.BlendModeEffect m_BlendModeComponent = null;
		[SerializeField] BlendModes.BlendMode[] m_randomBlendModes = null; 

		void OnEnable() {
			// Stopping first means a pooled reuse restarts the timer rather than running two
			// timers.
			StopCoroutine("AutoDestroy");
			StartCoroutine("AutoDestroy");
		}

		IEnumerator AutoDestroy() {
			if (m_randomBlendModes.Length > 0) {
				m_BlendModeComponent.BlendMode = m_randomBlendModes[Random.Range(0, m_randomBlendModes.Length)];
			}

			yield return new WaitForSeconds(m_ParticleSystem.main.duration);

			instance_destroy();
		}
	}

}
