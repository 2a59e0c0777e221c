/*
 * After 0.4 s, rotates this object a quarter turn about x and back, looping forever.
 */
using UnityEngine;

public class RotateSample : MonoBehaviour {

	void Start () {
		iTween.RotateBy(gameObject, iTween.Hash("x", .25, "easeType", "easeInOutBack", "loopType", "pingPong", "delay", .4));
	}

}
