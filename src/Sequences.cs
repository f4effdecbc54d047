/*
 * Builds one DOTween sequence: the target rises while rotating, then squashes, while a sideways
 * move spans both steps, yoyoed four times.
 */
using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour {

	public Transform target;

	// Use this for initialization
	void Start () {
		var s = DOTween.Sequence();
		s.Append(target.DOMoveY(2, 1f));
		s.Join(target.DORotate(new Vector3(0.0f, 135, 0), 1f));
		s.Append(target.DOScaleY(.2f, 1f));
		s.Insert(0, target.DOMoveX(4, s.Duration()).SetRelative()) ;
		s.SetLoops(4, LoopType.Yoyo);
	}

}
