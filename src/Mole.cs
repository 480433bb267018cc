using UnityEngine;

public class Mole : MonoBehaviour {
	public GameObject _moleSprite;
	public float mBlinkTime = 0.5f;
	// Use this for initialization
	void Start () {
		_moleSprite.transform.localPosition = Vector3.zero;
	}

	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Sets "move"; OnMoveEnd, expected from an animation event, clears it so the mole can pop
	/// again.
	/// </summary>
	public void Move()
	{
		Animator anim = GetComponent<Animator>();
		anim.SetBool("move", true);
	}

	public void OnMoveEnd()
	{
		Debug.Log("OnMoveEnd");
		Animator anim = GetComponent<Animator>();
		anim.SetBool("move", false);
	}
}
