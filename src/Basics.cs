using UnityEngine;
using DG.Tweening;

public class Basics : MonoBehaviour
{
	public Transform cubeA, cubeB;

	void Start () {
		// Recycling off, safe mode on, only errors logged.
		DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

		// Most basic example (move two elements back and forth in a loop)
		cubeA.DOMove(new Vector3(-2,2,0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
		// Same tween as cubeA, written with the generic getter/setter form. -1 loops forever and
		// Yoyo plays back each time.
		DOTween.To(()=> cubeB.position, x=> cubeB.position = x, new Vector3(-2,2,0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
	}
}
