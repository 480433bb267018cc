/*
 * Shared singleton holding the leaderboard ID and an m_first flag.
 */
using UnityEngine;

public class GameManager : Singleton<GameManager>
{
    public bool m_first = true;
	public string ID_LEADERBOARD = "-";
}
