using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Blink : MonoBehaviour
{
    public float mBlinkTime = 0.5f;
    // Use this for initialization
    void Start () {

        StartCoroutine("Blink_Run");
		
	}

    // Update is called once per frame
    void Update () {
		
	}

    IEnumerator Blink_Run()
    {
        // The first toggle happens on Start, then one every mBlinkTime seconds.
        while (true)
        {
            this.gameObject.SetActive(!this.gameObject.activeSelf);
            yield return new WaitForSeconds(mBlinkTime);
        }
    }
}
