/*
 * Runs the minigame where the player moves vertically at the left edge and gives hearts to hands
 * sliding in from the right. MinigameSequence spawns one hand at a time and waits until it leaves
 * or the player is hidden. It stops once enough hearts are given for the current rotation. Update
 * moves the player and checks one hand overlap per frame to hand out a heart. In the aggressive
 * round the last hand calls loveHeartsEndMinigame, which hides the player and forces the heart
 * count so the sequence can finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace EvbeVan.GGJ2019_WhatHomeMeansToYou {

	public class LoveHearts_Minigame : WhatIsHomeGame {
		[SerializeField] Transform m_PlayerObject = null;
		Vector2 m_PlayerNormalPos;
		bool m_isInit;

		[Space]
		[SerializeField] Collider2D m_HandCollider = null;
		[SerializeField] ContactFilter2D m_HandContactFilter = default;
		Collider2D[] m_HandColliderHits = new Collider2D[1];

		int m_currentHeartsGiven;
		float m_currentGameSpeed;

		void OnDisable() {
			// Clears leftover hands from the pool when the game is hidden.
			GenericSingleton<ObjectPooler>.instance.instance_deactivate_all(PooledObjectsEnum.handHeart);
		}

		void OnEnable() {
			if (m_isInit) {
				NormalizeGameplay();
			}
		}

		void Start() {
			// The start position is 1.5 units inside the left bound at mid-height. It is stored
			// once and restored on each reset.
			m_PlayerObject.position = new Vector2(GameController.instance.BoundPos.x + 1.5f, 0);
			m_PlayerNormalPos = m_PlayerObject.position;
			NormalizeGameplay();
			m_isInit = true;
		}

		void NormalizeGameplay() {
			PanelController.instance.setCameraBkgColor("FE960100");

			m_currentHeartsGiven = 0;
			m_PlayerObject.gameObject.SetActive(true);
			m_PlayerObject.position = m_PlayerNormalPos;

			// Speed comes from the rotation count: 0 gives 4, 1 gives 5, 2 gives 6, 3 gives 7. It
			// also sets how fast non-aggressive hands move.
			m_currentGameSpeed = Mathf.Lerp(4, 8, GameController.instance.CurrentMinigameRotations / 4f);
		}

		void Update() {
			if (!m_PlayerObject.gameObject.activeSelf) { return; }

			MovePlayer();

			CheckToCollideHeart();
		}

		void MovePlayer() {
			// Only vertical input is used, so the player stays on its column.
			m_PlayerObject.Translate(0, Input.GetAxisRaw("Vertical") * (m_currentGameSpeed * Time.deltaTime), 0);	// move it, move it

			Vector2 _getBoundPos = GameController.instance.BoundPos;
			float _getOffset = 0.75f;

			m_PlayerObject.transform.position = new Vector2(
				m_PlayerObject.transform.position.x,	// tho we don't change x, we still keep it
				Mathf.Clamp(m_PlayerObject.transform.position.y, _getBoundPos.y + _getOffset, -_getBoundPos.y - _getOffset));
		}

		void CheckToCollideHeart() {
			if (m_HandCollider.OverlapCollider(m_HandContactFilter, m_HandColliderHits) > 0) {
				if (!m_HandColliderHits[0].GetComponent<LoveHearts_HandOther>().hasHeart) {
					// Only hands still without a heart are counted, so touching the same hand over
					// several frames counts once.
					m_currentHeartsGiven++;
					m_HandColliderHits[0].GetComponent<LoveHearts_HandOther>().gainHeart();
				}
			}
		}

		public override IEnumerator MinigameSequence() {

			yield return new WaitForSeconds(0.5f);

			int _maxHeartsToGive = 0;
			bool _toAggressive = false;
			// Rotations 0 to 2 need 2, 3 and 4 hearts. Rotation 3 needs 1 and spawns the
			// aggressive hand. Other values need 0, so the loop ends after its first hand.
			switch (GameController.instance.CurrentMinigameRotations) {
				case 0:
					_maxHeartsToGive = 2;
					break;
				case 1:
					_maxHeartsToGive = 3;
					break;
				case 2:
					_maxHeartsToGive = 4;
					break;
				case 3:
					_toAggressive = true;
					_maxHeartsToGive = 1;
					break;
			}

			while (true) {

				Vector2 _getBoundPos = GameController.instance.BoundPos;
				float _getOffset = 0.75f;

				GameObject _currentHeart = GenericSingleton<ObjectPooler>.instance.instance_create(PooledObjectsEnum.handHeart,
					new Vector2(-_getBoundPos.x + 0.75f, Random.Range(_getBoundPos.y + _getOffset, -_getBoundPos.y - _getOffset)), Quaternion.identity);

				_currentHeart.GetComponent<LoveHearts_HandOther>().InitiateHandHeart(_toAggressive, m_currentGameSpeed);

				float _setScale = 1.691426f;
				// The negative x scale mirrors the hand sprite horizontally.
				_currentHeart.transform.localScale = new Vector2(-_setScale, _setScale);
				yield return new WaitUntil(() => !_currentHeart.activeSelf || !m_PlayerObject.gameObject.activeSelf);	// once heart is yeetus, OR you die, make a new heart

				// The count is checked only after a hand is gone. A hand that leaves without a
				// heart just causes another spawn.
				if (m_currentHeartsGiven >= _maxHeartsToGive) {
					if (_toAggressive) {
						yield return new WaitForSeconds(2);
					}
					break;
				}
			}
		}

		/// <summary>
		/// Called by the aggressive hand at the end of its sequence. It swaps to slowed music,
		/// explodes and hides the player, and applies a strong glitch.
		/// </summary>
		public void loveHeartsEndMinigame() {
			GameController.instance.PlayMusic(audioClips.mus_Prologue);
			GameController.instance.SetMusicPitch = 0.2f;

			GenericSingleton<ObjectPooler>.instance.instance_create(PooledObjectsEnum.HugeExplosion,
				m_PlayerObject.position, Quaternion.identity);

			m_PlayerObject.gameObject.SetActive(false);
			PanelController.instance.FlashWhiteScreen(0.75f, 0.65f);

			PanelController.instance.TweakGlitch(0.328f, 0.107f, 0f, 0.145f, 0.1f);

			// Rotation 3 needs 1 heart. Setting the count to 1 while the player is hidden wakes
			// the sequence's wait and meets the target, so it pauses 2 seconds and exits.
			m_currentHeartsGiven = 1;	// cheeky
		}
	}

}
