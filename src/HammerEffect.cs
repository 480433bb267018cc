/*
 * Plays its children as a flipbook, 0.033 s each, then hides them. Start must collect the children
 * before Show runs, and each call starts its own coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HammerEffect : MonoBehaviour {

	List<GameObject> _effect = new List<GameObject>();

	// Use this for initialization
	void Start () {
		for(int i = 0; i < transform.childCount; ++i)
		{
			GameObject temp = transform.GetChild(i).gameObject;
			temp.SetActive(false);
			_effect.Add(temp);
		}
	}

	public void Show()
	{
		StartCoroutine(ShowImpl());
	}

	IEnumerator ShowImpl()
	{
		for(int i = 0; i < _effect.Count; ++i)
		{
			_effect[i].SetActive(true);
			yield return new WaitForSeconds( 0.033f );
			_effect[i].SetActive(false);
		}
	}
}
