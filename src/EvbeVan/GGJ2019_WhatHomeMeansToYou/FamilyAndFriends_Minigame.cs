/*
 * Runs the minigame where the player walks around lighting up faint people. NormalizeGameplay runs
 * on Start and on every later enable. It sets the speed, spawns a set number of people for the
 * current rotation and records them in m_unlitFriends. Each frame, Update moves the player and
 * tests one overlap. A touched person is lit, or blown up in the aggressive round, and removed
 * from the list. MinigameSequence waits for the list to empty before ending, adding an explosion
 * and a longer pause in the aggressive round.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace EvbeVan.GGJ2019_WhatHomeMeansToYou {

	public class FamilyAndFriends_Minigame : WhatIsHomeGame {

		/// <summary>
		/// One slot, so each overlap test reports only the first collider found, and at most one
		/// person is handled per frame.
		/// </summary>
		Collider2D[] m_PlayerHits = new Collider2D[1];
		List<GameObject> m_unlitFriends = new List<GameObject>();


		[SerializeField] Transform m_personTransform = null;
		float m_MoveSpeed;
		bool m_isInit;

		[Header("Player")]
		[SerializeField] FrameByFrameSprite m_PlayerFrameByFrame = null;
		Vector2 m_NormalPlayerPos;
		[SerializeField] Collider2D m_PlayerCollider = null;
		[SerializeField] ContactFilter2D m_PlayerContactFilter = default;
		bool m_isAggressive;

		[Header("Family Picture")]
		[SerializeField] GameObject m_MotherPicture = null;
		[SerializeField] GameObject m_FatherPicture = null;

		/// <summary>
		/// Returns every pooled unlit person when the game is hidden, so leftovers don't appear in
		/// the next round.
		/// </summary>
		void OnDisable() {
			GenericSingleton<ObjectPooler>.instance.instance_deactivate_all(PooledObjectsEnum.unlitPerson);
		}

		void OnEnable() {
			// Start must run first so m_NormalPlayerPos is captured before any reset moves the
			// player.
			if (m_isInit) {
				NormalizeGameplay();
			}
		}

		void Start() {
			m_NormalPlayerPos = m_personTransform.position;
			NormalizeGameplay();
			m_isInit = true;
		}

		void Update() {
			
			if (!m_personTransform.gameObject.activeSelf) { return; }

			personMovement();

			checkToLitPeople();
		}

		void checkToLitPeople() {
			if (m_PlayerCollider.OverlapCollider(m_PlayerContactFilter, m_PlayerHits) > 0) {
				if (m_PlayerHits[0].GetComponent<FamilyAndFriends_LitPerson>() != null) {


					if (!m_isAggressive) {
						GameController.instance.PlaySound(audioClips.snd_heartGet, 1f);
					} else {
						GameController.instance.PlayRandomSound(new audioClips[] { audioClips.snd_moneyFirework1, audioClips.snd_moneyFirework2, audioClips.snd_moneyFirework3 }, 1f);
					}

					m_PlayerHits[0].GetComponent<FamilyAndFriends_LitPerson>().setLit(m_isAggressive);
					// The list only shrinks here, and MinigameSequence finishes when it is empty,
					// so each spawned person must be touched once.
					m_unlitFriends.Remove(m_PlayerHits[0].gameObject);
				}
			}
		}

		void NormalizeGameplay() {
			m_personTransform.gameObject.SetActive(true);

			// Speed rises with rotations: 0 gives 4, 1 gives 5, 2 gives 6, 3 gives 7.
			m_MoveSpeed = Mathf.Lerp(4, 8, GameController.instance.CurrentMinigameRotations / 4f);

			m_personTransform.position = new Vector2(0, -GameController.instance.BoundPos.y - 1);
			m_personTransform.position = m_NormalPlayerPos;
			PanelController.instance.setCameraBkgColor("95402FFF");

			int _spawnLit = 0;
			m_isAggressive = false;
			// Any rotation value outside 0 to 3 spawns nobody, so MinigameSequence's wait passes
			// at once.
			switch (GameController.instance.CurrentMinigameRotations) {
				case 0:
					_spawnLit = 20;
					break;
				case 1:
					_spawnLit = 12;
					break;
				case 2:
					_spawnLit = 8;
					break;
				case 3:
					_spawnLit = 3;
					m_isAggressive = true;
					break;
			}

			m_unlitFriends.Clear();

			for (int i = 0; i < _spawnLit; i++) {
				GameObject _setLitFriend = GenericSingleton<ObjectPooler>.instance.instance_create(PooledObjectsEnum.unlitPerson,
					new Vector2(GameController.instance.GetRandomPos(0.75f).x, Random.Range(0, m_NormalPlayerPos.y+1)), Quaternion.identity);

				_setLitFriend.GetComponent<FamilyAndFriends_LitPerson>().InitUnlit();

				m_unlitFriends.Add(_setLitFriend);


				float _scale = 0.75f;
				_setLitFriend.transform.localScale = new Vector2(_scale, _scale);

			}

			// The father picture shows only in rotations 0 and 1, the mother in 0 to 2.
			m_FatherPicture.SetActive(GameController.instance.CurrentMinigameRotations <= 1);
			m_MotherPicture.SetActive(GameController.instance.CurrentMinigameRotations <= 2);
		}

		void personMovement() {

			m_personTransform.Translate(
				Input.GetAxisRaw("Horizontal") * m_MoveSpeed * Time.deltaTime,
				Input.GetAxisRaw("Vertical") * m_MoveSpeed * Time.deltaTime,
				0
			);

			m_PlayerFrameByFrame.changeAnimation(Input.GetAxisRaw("Horizontal") != 0 || Input.GetAxisRaw("Vertical") != 0 ? "walk" : "idle");


			// keep in screen
			Vector2 _getBoundPos = GameController.instance.BoundPos;
			float _getOffset = 0.75f;
			// Horizontally the clamp treats BoundPos as a corner mirrored about the origin, inset
			// by 0.75. Vertically the top is capped at 0.
			m_personTransform.transform.position = new Vector2(
				Mathf.Clamp(m_personTransform.transform.position.x, _getBoundPos.x + _getOffset, -_getBoundPos.x - _getOffset),
				Mathf.Clamp(m_personTransform.transform.position.y, _getBoundPos.y + _getOffset, 0f));
		}

		public override IEnumerator MinigameSequence() {

			yield return new WaitUntil(() => m_unlitFriends.Count < 1);

			// Only the aggressive round, rotation 3, gets the explosion and hides the player. That
			// stops Update, and the extra wait makes the total pause 4 seconds instead of 2.
			if (m_isAggressive) {
				
				PanelController.instance.TweakGlitch(0.2f, 0.05f, 0, 0, 0.01f);

				GameController.instance.StopMusic();

				GenericSingleton<ObjectPooler>.instance.instance_create(PooledObjectsEnum.HugeExplosion,
					m_personTransform.position, Quaternion.identity);

				GameController.instance.PlaySound(audioClips.snd_endExplosion, 1f);

				PanelController.instance.FlashWhiteScreen(0.65f, 0.5f);

				m_personTransform.gameObject.SetActive(false);

				yield return new WaitForSeconds(2);
			}

			yield return new WaitForSeconds(2);
		}
	}

}
