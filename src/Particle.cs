/*
 * A pooled effect: each Go call moves it to a given pose, resets it to half opacity and scale 50,
 * and then shrinks and fades it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Particle : MonoBehaviour {
    
	void Start () {
		
	}

	void Update () {
		
	}

	public void Go (Vector3 pos, Quaternion q) {

		gameObject.SetActive (true);
		StopAllCoroutines ();

		gameObject.transform.localPosition = pos;
		gameObject.transform.localRotation = q;

		Color col = gameObject.GetComponent<SpriteRenderer> ().color;
		col.a = 0.5f;
		gameObject.GetComponent<SpriteRenderer> ().color = col;

		Vector3 scale = gameObject.transform.localScale;
		scale.x = scale.y = scale.z = 50.0f;
		gameObject.transform.localScale = scale;
		StartCoroutine ("FadeOut");
	}

	/// <summary>
	/// Thirty steps run 0.05 s apart; scale drops by 2 down to a floor of 1 and alpha drops by
	/// 0.05, reaching about zero after ten steps, and the object stays active afterwards.
	/// </summary>
	IEnumerator FadeOut() {
		Vector3 scale = gameObject.transform.localScale;

		for (int i = 0; i < 30; i++) {
			gameObject.transform.localScale = scale;
			scale.x -= 2.0f;
			scale.y -= 2.0f;
			scale.z -= 2.0f;
			if (scale.z <= 1.0f) {
				scale.x = scale.y = scale.z = 1.0f;
			}
			Color col = gameObject.GetComponent<SpriteRenderer> ().color;
			col.a -= 0.05f;
			gameObject.GetComponent<SpriteRenderer> ().color = col;
			yield return new WaitForSeconds (0.05f);

		}
	}

}
