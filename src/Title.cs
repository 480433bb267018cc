using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The Start scene's script: hands its clips to SoundManager the first time only, and opens a game.
/// </summary>
public class Title : MonoBehaviour {
	public AudioClip[] m_music;
	public AudioClip[] m_sfx;

	void Start () {
		// SoundManager outlives the scene, so coming back here must not register the clips again.
		if(!Singleton<GameManager>.Instance.m_first) {
			return;
		}
		Singleton<GameManager>.Instance.m_first = false;

		foreach(AudioClip clip in m_music) {
			Singleton<SoundManager>.Instance.AddMusic(clip);
		}
		foreach(AudioClip clip in m_sfx) {
			Singleton<SoundManager>.Instance.AddSfx(clip);
		}
	}

	public void OnPlay(string scene) {
		Singleton<SoundManager>.Instance.PlaySfx(3);
		SceneManager.LoadScene(scene);
	}
}
