/*
 * Plays background music on one looping AudioSource and sound effects on a fixed ring of
 * AudioSources, all created in Awake, which must therefore run before any play call. Clips are
 * either loaded from Resources by path or taken from lists filled by AddMusic and AddSfx and
 * picked by the int overloads. The on/off settings are stored as 1 or 0 under the "BGM" and "SE"
 * PlayerPrefs keys.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : Singleton<SoundManager> {

	AudioSource _music;
	AudioSource[] _sfx;	
	private uint _currentIndexSFX;
	/// <summary>
	/// Size of the effect pool; with five sources, a sixth effect reuses the first source.
	/// </summary>
	private uint _maxCount = 5u;
	List<AudioClip> _sourceMusic = new List<AudioClip>();
	List<AudioClip> _sourceSfx = new List<AudioClip>();
	void Awake(){
		_sfx = new AudioSource[_maxCount];
		for(int i=0;i<_sfx.Length;i++)
		{
			_sfx[i] = this.gameObject.AddComponent<AudioSource>();
			_sfx[i].volume = PlayerPrefs.GetInt("SE",1);
		}
		_music = this.gameObject.AddComponent<AudioSource>();
		_music.loop = true;
		_music.volume = PlayerPrefs.GetInt("BGM",1);
	}
	public void AddMusic(AudioClip ac)
	{
		_sourceMusic.Add(ac);
	}
	public void AddSfx(AudioClip ac)
	{
		_sourceSfx.Add(ac);
	}
	public void PlaySfx(string fileName, bool isLoop = false){
		AudioClip ac = Resources.Load("Sounds/Sfx/"+fileName) as AudioClip;
		if(ac == null){
			Debug.Log("not exist Sounds/Sfx/" + fileName);
			return;
		}

		_sfx[_currentIndexSFX].clip = ac;

		_sfx[_currentIndexSFX].PlayOneShot(ac);
		
		// Advances and wraps the ring index: after index 4 with five sources, 5 % 5 gives 0.
		_currentIndexSFX++;
		_currentIndexSFX = System.Convert.ToUInt32(_currentIndexSFX % _sfx.Length);
	}
	public void PlaySfx(AudioClip audioClip){

		_sfx[_currentIndexSFX].clip = audioClip;
		
		_sfx[_currentIndexSFX].PlayOneShot(audioClip);
		
		_currentIndexSFX++;
		_currentIndexSFX = System.Convert.ToUInt32(_currentIndexSFX % _sfx.Length);
	}
	public void RandomizeMusic(params string[] fileNames){
		int index = Random.Range(0,fileNames.Length);
		PlayMusic(fileNames[index]);
	}
	public void RandomizeMusic(AudioClip[] audioClip){
		int index = Random.Range(0,audioClip.Length);
		PlayMusic(audioClip[index]);
	}
	public void RandomizeMusic(){
		if(_sourceMusic.Count == 0){
			return;
		}
		int index = Random.Range(0,_sourceMusic.Count);
		PlayMusic(_sourceMusic[index]);
	}
	
	public void PlayMusic(string fileName){
		// Skips reloading when the current clip's name equals fileName, so the track does not
		// restart.
		if(_music.clip && _music.clip.name.CompareTo(fileName) == 0){
			return;
		}
		AudioClip ac = Resources.Load("Sounds/" + fileName) as AudioClip;
		_music.clip = ac;
		_music.Play();
	}
	public void PlayMusic(AudioClip audioClip){
		if(_music.clip && _music.clip == audioClip){
			return;
		}
		_music.clip = audioClip;
		// Halves the stored on/off value, giving 0.5 when music is enabled and 0 when it is
		// disabled.
		_music.volume = 0.5f * PlayerPrefs.GetInt("BGM",1);
		_music.Play();
	}
	public void PlayMusic(int index){
		PlayMusic(_sourceMusic[index]);
	}
	public void PlaySfx(int index){
		// Indexes past the end of the effect list are ignored.
		if(_sourceSfx.Count <= index){
			return;
		}
		PlaySfx(_sourceSfx[index]);
	}
	public void StopBGM(){
		_music.Stop();
	}
	public void SetEnableBGM(bool on){
		int set = (on)?1:0;
		PlayerPrefs.SetInt("BGM",set);
		// Applies the setting at once as full volume or silence.
		_music.volume = set;
	}
	public void SetEnableSE(bool on){
		int set = (on)?1:0;
		PlayerPrefs.SetInt("SE",set);
		for(int i=0,max=(int)_maxCount; i<max; i++){
			_sfx[i].volume = set;
		}
	}
}
