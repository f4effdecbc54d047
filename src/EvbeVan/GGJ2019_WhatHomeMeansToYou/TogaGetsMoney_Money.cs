/*
 * A pooled money pickup that, when collected, plays a chime or, in the aggressive round, a flash
 * and firework sound. It then spawns a green or red effect and returns itself to the pool.
 */
using UnityEngine;

namespace EvbeVan.GGJ2019_WhatHomeMeansToYou {
	public class TogaGetsMoney_Money : PooledObject {

		public void moneyGet(bool _isAggressive) {
			if (!_isAggressive) {
				GameController.instance.PlaySound(audioClips.snd_heartGet, 1f);
			} else {
				PanelController.instance.FlashWhiteScreen(Random.Range(0.15f, 0.4f), 0.35f);
				GameController.instance.PlayRandomSound(new audioClips[] { audioClips.snd_moneyFirework1, audioClips.snd_moneyFirework2, audioClips.snd_moneyFirework3 }, 1f);
			}


			GenericSingleton<ObjectPooler>.instance.instance_create((_isAggressive ? PooledObjectsEnum.moneyRed : PooledObjectsEnum.moneyGreen), 
				transform.position, Quaternion.identity);
			// Returning to the pool after spawning the effect; the effect uses this bill's
			// position.
			instance_destroy();
		}
	}

}
