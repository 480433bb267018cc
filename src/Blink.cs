using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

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
        // The first toggle happens on Start, then one every mBlinkTime seconds. The graphic is
        // toggled, not the object: deactivating the object would stop this coroutine.
        Graphic graphic = GetComponent<Graphic>();
        while (true)
        {
            graphic.enabled = !graphic.enabled;
            yield return new WaitForSeconds(mBlinkTime);
        }
    }
}
