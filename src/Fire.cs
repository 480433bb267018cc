/*
 * Go places the sprite, gives it a random opaque color and restarts Loop, which moves it in a
 * straight line while fading it. StopAllCoroutines comes first so a repeated Go leaves a single
 * Loop moving the sprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Fire : MonoBehaviour
{
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void Go(Vector3 pos)
    {
        this.gameObject.SetActive(true);
        StopAllCoroutines();
        this.gameObject.transform.localPosition = pos;
        Color col = new Color(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f));
        col.a = 1.0f;
        this.gameObject.GetComponent<SpriteRenderer>().color = col;

        StartCoroutine("Loop");
    }

    IEnumerator Loop()
    {
        Vector3 scale = this.gameObject.transform.localScale;
        // The int overload of Random.Range excludes 36, giving one of 36 headings, 0 to 350
        // degrees in 10-degree steps.
        Quaternion v3Rotation = Quaternion.Euler(0, 0, Random.Range(0, 36) * 10);
        Vector3 direction = v3Rotation * Vector3.up;
        direction *= 0.2f;
        Vector3 position = this.gameObject.transform.localPosition;

        for (int i = 0; i < 300; ++i)
        {
            position += direction;
            this.gameObject.transform.localPosition = position;
            Color col = this.gameObject.GetComponent<SpriteRenderer>().color;
            // Alpha starts at 1 and reaches 0 after 20 steps, about one second.
            col.a -= 0.05f;
            this.gameObject.GetComponent<SpriteRenderer>().color = col;
            yield return new WaitForSeconds(0.05f);
        }
    }
}
