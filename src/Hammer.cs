using UnityEngine;

public class Hammer : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	public void Hit()
	{
		Animator anim = GetComponent<Animator>();
		anim.SetBool("hit", true);
	}

	/// <summary>
	/// Expected to be called from an animation event; clears "hit" so the next Hit can play the
	/// animation again.
	/// </summary>
	public void OnHitEnd()
	{
		Debug.Log("OnHitEnd");
		Animator anim = GetComponent<Animator>();
		anim.SetBool("hit", false);
	}
}
