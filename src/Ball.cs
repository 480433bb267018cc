using UnityEngine;

public class Ball : MonoBehaviour
{
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log("test");
        // Every trigger entry is passed to GameScript with the other collider.
        GameScript.Instance().OnCollisionBall(other);

    }
}
