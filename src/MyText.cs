/*
 * Start lays out one prefab copy per character of m_text, 40 units apart and tinted m_color,
 * picking each glyph by shifting the RawImage's uvRect along a letter strip.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MyText : MonoBehaviour
{
    public GameObject m_instanceAlphabet;
    public string m_text;
    public Color m_color;

    // Use this for initialization
    void Start () {
        int length = m_text.Length;
        byte[] bt = System.Text.Encoding.ASCII.GetBytes(m_text.ToUpper());

        for(int i = 0; i < length; ++i)
        {
            GameObject go = GameObject.Instantiate(m_instanceAlphabet, this.transform);
            Vector3 vec = go.transform.localPosition;
            vec.x = 40.0f * i;
            vec.y = 0.0f;
            go.transform.localPosition = vec;
            RawImage image = go.GetComponent<RawImage>();
            Rect rect = image.uvRect;
            // Cells are 1/27 of the width: 'A' at 0, 'C' at 2/27, and a space uses the last cell,
            // 26/27.
            if(bt[i] == ' ') rect.x = 1.0f - 0.03703704f;
            else rect.x = 0.03703704f * (bt[i] - 'A');
            image.uvRect = rect;
            image.color = m_color;
        }
    }

    // Update is called once per frame
    void Update () {
		
	}
}
