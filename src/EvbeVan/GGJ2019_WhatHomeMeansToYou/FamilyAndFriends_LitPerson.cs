/*
 * A pooled person sprite that starts faint and collidable, then is either lit up or destroyed when
 * the player reaches it. InitUnlit gives it the lit colour at a random alpha of 0.1 to 0.3. setLit
 * either restores full colour or explodes the person and returns it to the pool.
 */
using UnityEngine;

namespace EvbeVan.GGJ2019_WhatHomeMeansToYou {
	public class FamilyAndFriends_LitPerson : PooledObject {
		[SerializeField] SpriteRenderer m_SpriteRenderer = null;
		[SerializeField] Color m_litColor;
		[SerializeField] Collider2D m_Collider = null;

		public void InitUnlit() {
			Color _getColor = m_litColor;

			_getColor.a = Random.Range(0.1f, 0.3f);
			m_Collider.enabled = true;
			m_SpriteRenderer.color = _getColor;
		}

		public void setLit(bool _isAggressive) {
			if (!_isAggressive) {
				GenericSingleton<ObjectPooler>.instance.instance_create(PooledObjectsEnum.PersonLitFx, transform.position, Quaternion.identity);
				m_SpriteRenderer.color = m_litColor;
				// With the collider off, the player's overlap check can no longer pick this lit
				// person up a second time.
				m_Collider.enabled = false;
			} else {
				GenericSingleton<ObjectPooler>.instance.instance_create(PooledObjectsEnum.SmallExplosion, transform.position, Quaternion.identity);
				PanelController.instance.FlashWhiteScreen(0.35f, 0.3f);
				instance_destroy();
			}
		}
	}

}
