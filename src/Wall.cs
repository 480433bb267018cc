using UnityEngine;

public class Wall : MonoBehaviour {
	public int m_wallIndex;
}
