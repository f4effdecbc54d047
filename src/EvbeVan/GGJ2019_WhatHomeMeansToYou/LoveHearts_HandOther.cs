/*
 * A pooled hand that slides left across the screen and may carry a heart. hasHeart is simply the
 * heart child's active state. The hand returns to the pool once it passes 0.75 beyond the left
 * bound. In the aggressive case it is centred vertically and moves at speed 1. After 5 seconds it
 * stops, swaps sprites and silences the music. Three seconds later it triggers an explosion and
 * ends the LoveHearts minigame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace EvbeVan.GGJ2019_WhatHomeMeansToYou {

	public class LoveHearts_HandOther : PooledObject {
		[SerializeField] GameObject m_heartObject = null;
		public bool hasHeart { get { return m_heartObject.activeSelf; } set { m_heartObject.SetActive(value); } }

		float m_moveSpeed;

		[SerializeField] SpriteRenderer m_SpriteRenderer = null;
		[SerializeField] Sprite[] m_handSprites = null;

		public void InitiateHandHeart(bool _toAggressive, float _giveSpeed) {
			m_SpriteRenderer.sprite = m_handSprites[0];

			// Aggressive hands ignore the game speed and crawl at 1 unit per second.
			m_moveSpeed = _toAggressive ? 1f : _giveSpeed;
			// Every reuse from the pool starts without a heart.
			m_heartObject.SetActive(false);

			if (_toAggressive) {
				StartCoroutine("LastHandSequence");
			}

		}

		public void gainHeart() {
			hasHeart = true;
			GenericSingleton<ObjectPooler>.instance.instance_create(PooledObjectsEnum.HeartFx,
				m_heartObject.transform.position, Quaternion.identity);
			GameController.instance.PlaySound(audioClips.snd_heartGet, 1f);

		}

		void Update() {
			transform.Translate(-m_moveSpeed * Time.deltaTime, 0, 0);


			// out of screen?
			if (transform.position.x < GameController.instance.BoundPos.x - 0.75f) {
				instance_destroy();
			}
		}

		IEnumerator LastHandSequence() {
			transform.position = new Vector2(transform.position.x, 0);

			yield return new WaitForSeconds(5);

			GameController.instance.StopMusic();
			GameController.instance.PlaySound(audioClips.snd_gunReady, 1f);
			m_SpriteRenderer.sprite = m_handSprites[1];

			// The hand halts here, so it may never leave the screen and never call
			// instance_destroy.
			m_moveSpeed = 0;

			yield return new WaitForSeconds(3);

			// BAM!
			GenericSingleton<ObjectPooler>.instance.instance_create(PooledObjectsEnum.HugeExplosion,
				Vector2.zero, Quaternion.identity);

			GameController.instance.PlaySound(audioClips.snd_gunFire, 1f);
			GameController.instance.PlaySound(audioClips.snd_ghostGlimpse, 1f);	// the happy ghost popping

			((LoveHearts_Minigame)GenericSingleton<WhatIsHomeController>.instance.Minigames[0]).loveHeartsEndMinigame();
		}
	}

}
