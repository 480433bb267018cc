/*
 * Once at start, places 1000 copies of m_start as children at random x from -10 to 10, y from 4 to
 * 40 and z 85, each with a whole-number scale from 5 to 14.
 */
using UnityEngine;

public class Star : MonoBehaviour {

	public GameObject m_start;

    
	void Start () {
		for (int i = 0; i < 1000; i++) {
			int nScale = UnityEngine.Random.Range (5, 15);

			float x = UnityEngine.Random.Range (-10.0f, 10.0f);
			float y = UnityEngine.Random.Range (4.0f, 40.0f);
			Vector3 position = new Vector3 (x, y, 85.0f);

			GameObject tstar = Instantiate (m_start, position, transform.rotation, transform);
			tstar.transform.localScale = Vector3.one * nScale;
		}
	}

	void Update () {
		
	}
}
