/*
 * Runs the minigame where the player steers a hat to collect scattered money. NormalizeGameplay
 * runs on Start and each later enable. It sets speed and spawns a rotation-based number of bills
 * near the centre, then places the hat at a random side. Update moves the hat and collects one
 * overlapping bill per frame, removing it from m_currentMoney. MinigameSequence waits for that
 * list to empty, exploding the hat in the aggressive round.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace EvbeVan.GGJ2019_WhatHomeMeansToYou {

	public class TogaGetsMoney_Minigame : WhatIsHomeGame {

		/// <summary>
		/// One slot, so only the first overlapping bill is collected per frame.
		/// </summary>
		Collider2D[] m_TogaColliderHits = new Collider2D[1];
		List<GameObject> m_currentMoney = new List<GameObject>();
		[SerializeField] Transform m_TogaTransform = null;
		float m_MoveSpeed;
		bool m_isInit;

		[Header("Toga")]
		[SerializeField] Collider2D m_TogaCollider = null;
		[SerializeField] ContactFilter2D m_TogaContactFilter = default;
		bool m_isAggressive;

		void OnEnable() {
			if (m_isInit) {
				NormalizeGameplay();
			}
		}

		void Start() {
			NormalizeGameplay();
			m_isInit = true;
		}

		void Update() {
			
			if (!m_TogaTransform.gameObject.activeSelf) { return; }

			moveTogaHat();

			checkTogaCollide();
		}

		void checkTogaCollide() {
			if (m_TogaCollider.OverlapCollider(m_TogaContactFilter, m_TogaColliderHits) > 0) {
				if (m_TogaColliderHits[0].GetComponent<TogaGetsMoney_Money>() != null) {
					m_TogaColliderHits[0].GetComponent<TogaGetsMoney_Money>().moneyGet(m_isAggressive);
					m_currentMoney.Remove(m_TogaColliderHits[0].gameObject);
				}
			}
		}

		void NormalizeGameplay() {
			PanelController.instance.setCameraBkgColor("FFFFFF");

			// Speed by rotation: 0 gives 4, 1 gives 5, 2 gives 6, 3 gives 7.
			m_MoveSpeed = Mathf.Lerp(4, 8, GameController.instance.CurrentMinigameRotations / 4f);
			m_isAggressive = false;

			int _spawnMoney = 0;
			// Rotations 0 to 3 spawn 5, 15, 35 and 50 bills. Any other value spawns none, which
			// lets the sequence finish at once.
			switch (GameController.instance.CurrentMinigameRotations) {
				case 0:
					_spawnMoney = 5;
					break;
				case 1:
					_spawnMoney = 15;
					break;
				case 2:
					_spawnMoney = 35;
					break;
				case 3:
					m_isAggressive = true;
					_spawnMoney = 50;
					break;
			}

			m_currentMoney.Clear();

			for (int i = 0; i < _spawnMoney; i++) {
				GameObject _setMoney = GenericSingleton<ObjectPooler>.instance.instance_create(PooledObjectsEnum.money,
					Random.insideUnitCircle * 3.5f, Quaternion.identity);

				m_currentMoney.Add(_setMoney);
			}

			m_TogaTransform.gameObject.SetActive(true);
			// Random.Range(0, 100) gives 0 to 99, and only 51 to 99 flip the sign. That is 49 of
			// 100, so the hat starts mirrored to the other side slightly less than half the time.
			m_TogaTransform.position = new Vector2((GameController.instance.BoundPos.x + 1.5f) * ((Random.Range(0, 100) > 50) ? -1 : 1), 0);

		}

		void moveTogaHat() {

			m_TogaTransform.Translate(
				Input.GetAxisRaw("Horizontal") * m_MoveSpeed * Time.deltaTime, 
				Input.GetAxisRaw("Vertical") * m_MoveSpeed * Time.deltaTime, 
				0
			);

			Vector2 _getBoundPos = GameController.instance.BoundPos;
			float _getOffset = 0.75f;
			// The hat is kept 0.75 units inside the bounds, which are mirrored about the origin,
			// on both axes.
			m_TogaTransform.transform.position = new Vector2(
				Mathf.Clamp(m_TogaTransform.transform.position.x, _getBoundPos.x + _getOffset, -_getBoundPos.x - _getOffset),
				Mathf.Clamp(m_TogaTransform.transform.position.y, _getBoundPos.y + _getOffset, -_getBoundPos.y - _getOffset));
		}

		public override IEnumerator MinigameSequence() {

			// Completes only when every spawned bill has been collected.
			yield return new WaitUntil(() => m_currentMoney.Count < 1);

			// make the hat EXPLODE for an aggressive TOGA
			if (m_isAggressive) {
				GenericSingleton<ObjectPooler>.instance.instance_create(PooledObjectsEnum.HugeExplosion,
					m_TogaTransform.position, Quaternion.identity);

				
				GameController.instance.PlaySound(audioClips.snd_endExplosion, 1f);

				PanelController.instance.FlashWhiteScreen(0.65f, 0.5f);

				// Hiding the hat also stops Update from moving it or collecting.
				m_TogaTransform.gameObject.SetActive(false);
			}

			yield return new WaitForSeconds(1);
		}


	}

}
