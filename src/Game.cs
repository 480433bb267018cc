/*
 * Runs a memory whack-a-mole game on a three-by-three grid. A coroutine pops random moles, the
 * player taps slots in the same order, and a replay compares each tap with the mole at the same
 * position. Stages are chained through Mosaic.SetMosaic: its middle callback swaps the visible
 * board while the screen is pixelated, and its end callback starts the next stage. _selectIndex
 * and _slotIndex carry the shown and tapped sequences between stages. m_flagLockSlot gates taps
 * and the timer drain, and _currentTime ending at zero raises the game-over popup, whose buttons
 * report the score before acting.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using GooglePlayGames;
using UnityEngine.Advertisements;

/// <summary>
/// Runs the round loop: ShowMole picks moles, UserClick unlocks the slots, OnSlot records taps,
/// ShowHit replays and scores them, and ReadyNextRound resets for the next round.
/// </summary>
public class Game : MonoBehaviour {
	/// <summary>
	/// Indexed by values from Random.Range(0, 9), so at least nine moles are needed, laid out so
	/// that index % 3 is the column and index / 3 is the row.
	/// </summary>
	public Mole[] _mole;
	public GameObject[] _slot;
	public GameObject _hammer;
	public Transform _showCountHelperParnet;
	public GameObject _showCountHelper;

	/// <summary>
	/// Mole indices shown this round, in display order; duplicates are allowed.
	/// </summary>
	private List<int> _selectIndex = new List<int>();
	/// <summary>
	/// Slot numbers tapped this round, in tap order; position i is scored against _selectIndex[i].
	/// </summary>
	private List<int> _slotIndex = new List<int>();
	private List<GameObject> _slotEffect = new List<GameObject>();
	/// <summary>
	/// One marker per shown mole. Child 0 marks a shown mole, child 1 marks a tap, and both turn
	/// gray on a miss.
	/// </summary>
	private List<GameObject> _showCountHelperInstance = new List<GameObject>();

	public Mosaic _mosaicEffect;
	public Transform _progressBar;

	public GameObject m_uiPopupGameOver;
	public GameObject m_uiCommonPopup;

	public Text m_uiScore;
	public Text m_uiGameOverScore;
	public Text m_uiGameOverBestScore;

	public HammerEffect _hammerEffect;
	public HammerEffect _hammerMissEffect;

	public Transform _slotEffectObject;

	public Button m_uiContinue;
	public Text m_uiContinueText;

	/// <summary>
	/// Both the marker count and the top difficulty, so a round never shows more moles than there
	/// are markers to index.
	/// </summary>
	private const int MAX_SHOWCOUNT = 10;

	const float _maxTime = 2.3f;
	const float _gameTime = 20.0f;
	/// <summary>
	/// 2.3 / 20 = 0.115, so a full timer drains in 20 seconds of unlocked play; each hit adds and
	/// each miss removes this same amount.
	/// </summary>
	const float _dummyTimePerSec = (_maxTime / _gameTime);

	/// <summary>
	/// Also used directly as the progress bar's local x, so the bar moves from 2.3 down to 0.
	/// </summary>
	float _currentTime = _maxTime;

	int m_score = 0;
	int m_bestscore = 0;
	/// <summary>
	/// While true, OnSlot ignores taps and Update stops draining the timer; only UserClick clears
	/// it.
	/// </summary>
	bool m_flagLockSlot = true;
	Coroutine mosaicCoroutine;
	const string PLAYERPREFS_BESTSCORE = "Best Score";

	/// <summary>
	/// Continues left, persisted under "keyCount"; each continue spends one.
	/// </summary>
	int m_keyCount = 0;

	int m_currentDiffStep = 0;
	int m_diffStepBalanceIndex = 0;
	/// <summary>
	/// Per-round schedule of indices into m_gameDiff, consumed one entry per round by
	/// UpdateGameDiff.
	/// </summary>
	List<int> m_diffStepBalance = new List<int>();

	struct GAME_DIFF
	{
		public int m_showMoleCount;

		GAME_DIFF(int ShowMoleCount)
		{
			m_showMoleCount = ShowMoleCount;
		}
	}

	GAME_DIFF[] m_gameDiff = new GAME_DIFF[4];

	void Start () {
		InitGameDiff();

		m_gameDiff[0].m_showMoleCount = 3;
		m_gameDiff[1].m_showMoleCount = 5;
		m_gameDiff[2].m_showMoleCount = 7;
		m_gameDiff[3].m_showMoleCount = MAX_SHOWCOUNT;

		// The schedule has 5 entries of step 0 (3 moles), 10 of step 1, 15 of step 2 and 1 of step
		// 3, 31 in all. Round 6 is the first with 5 moles. From round 31 on, the step stays at 3
		// (10 moles) because UpdateGameDiff stops advancing.
		for(int i = 0; i < 5; ++i)
		{
			m_diffStepBalance.Add(0);
		}

		for(int i = 0; i < 10; ++i)
		{
			m_diffStepBalance.Add(1);
		}

		for(int i = 0; i < 15; ++i)
		{
			m_diffStepBalance.Add(2);
		}

		for(int i = 0; i < 1; ++i)
		{
			m_diffStepBalance.Add(3);
		}

		foreach(GameObject slot in _slot) {
			slot.SetActive(false);
		}

		// Markers are spaced 0.6 units apart along x under their parent.
		for(int i = 0; i < MAX_SHOWCOUNT; ++i)
		{
			GameObject temp = GameObject.Instantiate(_showCountHelper, _showCountHelperParnet);
			temp.SetActive(false);
			Vector3 tempPos = temp.transform.localPosition;
			tempPos.x = 0.6f * i;
			temp.transform.localPosition = tempPos;
			_showCountHelperInstance.Add(temp);
		}

		_hammer.SetActive(false);

		// Replaces any inspector value with the Mosaic on this same GameObject.
		_mosaicEffect = GetComponent<Mosaic>();

		m_uiPopupGameOver.SetActive(false);
		m_uiCommonPopup.SetActive(false);

		m_uiGameOverScore.text = "0000";
		m_uiGameOverBestScore.text = "0000";

		m_bestscore = PlayerPrefs.GetInt(PLAYERPREFS_BESTSCORE, 0);

		// One flash effect per child, matched to slot numbers by child order.
		for(int i = 0; i < _slotEffectObject.childCount; ++i)
		{
			GameObject temp = _slotEffectObject.GetChild(i).gameObject;
			temp.SetActive(false);
			_slotEffect.Add(temp);
		}

		Singleton<SoundManager>.Instance.PlayMusic(1);

		StartGame();

		m_keyCount = PlayerPrefs.GetInt("keyCount", 0);
		m_uiContinueText.text = "CONTINUE\n" + m_keyCount.ToString();
		// With no keys left, the continue button is disabled.
		m_uiContinue.interactable = m_keyCount != 0;
	}

	void Update () {
		// The Android back key stops every stage coroutine and returns to the Start scene.
		if(Application.platform == RuntimePlatform.Android)
		{
			if(Input.GetKey(KeyCode.Escape))
			{
				StopAllCoroutines();
				Singleton<SoundManager>.Instance.PlaySfx(3);
				SceneManager.LoadScene("Start");
			}
		}

		// Time only drains during input, so the show and replay stages cost nothing. A miss in
		// ShowHit can still push the value below zero while slots are locked.
		if(!m_flagLockSlot) {
			_currentTime -= _dummyTimePerSec*Time.deltaTime;
		}
		// Clamping to exactly zero is what lets the equality check below trigger game over.
		if(_currentTime < 0.0f) {
			_currentTime = 0.0f;
		}

		Vector3 tempPos = _progressBar.localPosition;
		tempPos.x = _currentTime;
		_progressBar.localPosition = tempPos;

		// Runs once per game over, because the active popup blocks repeats; Pause halts whatever
		// stage was running.
		if(!m_uiPopupGameOver.activeSelf && _currentTime == 0.0f)
		{
			Pause();
			// D4 pads to four digits, so 42 becomes "0042".
			m_uiGameOverScore.text = m_score.ToString("D4");

			// 최고 기록 갱신
			if(m_bestscore < m_score)
			{
				m_bestscore = m_score;
				PlayerPrefs.SetInt(PLAYERPREFS_BESTSCORE, m_bestscore);
			}

			m_uiGameOverBestScore.text = m_bestscore.ToString("D4");

			m_uiPopupGameOver.SetActive(true);
		}
	}

	/// <summary>
	/// Stage coroutines and the mosaic transitions are all started on this behaviour, so stopping
	/// them all freezes the round wherever it is.
	/// </summary>
	void Pause()
	{
		StopAllCoroutines();
	}

	void Step1() {
		StartCoroutine(ShowMole());
	}

	/// <summary>
	/// The banner starts at x = 650 and slides in five steps of 130 to 0, one step every 0.05 s. It
	/// holds for 0.5 s, slides out to -650 and is hidden. Only then are the moles picked.
	/// </summary>
	IEnumerator ShowMole() {
		Vector3 tempPos = m_uiCommonPopup.transform.localPosition;
		tempPos.x = 650.0f;
		m_uiCommonPopup.transform.GetChild(1).GetComponent<Text>().text = "REMEMBER";
		m_uiCommonPopup.SetActive(true);
		for(int i = 0; i < 5; ++i)
		{
			tempPos.x -= 130.0f;
			m_uiCommonPopup.transform.localPosition = tempPos;
			yield return new WaitForSeconds(0.05f);
		}
		tempPos.x = 0.0f;
		m_uiCommonPopup.transform.localPosition = tempPos;
		yield return new WaitForSeconds(0.5f);
		for(int i = 0; i < 5; ++i)
		{
			tempPos.x -= 130.0f;
			m_uiCommonPopup.transform.localPosition = tempPos;
			yield return new WaitForSeconds(0.05f);
		}
		m_uiCommonPopup.SetActive(false);

		_selectIndex.Clear();

		// Each pick waits 0.5 s, so 7 moles take 3.5 s before the mosaic starts.
		for(int i = 0; i < m_gameDiff[m_currentDiffStep].m_showMoleCount; ++i) {
			int number = UnityEngine.Random.Range(0, 9);
			Debug.Log(number);
			_selectIndex.Add(number);

			Mole mole = _mole[number].GetComponent<Mole>();
			mole.Move();
			
			Singleton<SoundManager>.Instance.PlaySfx(2);

			// Only child 0 is shown here; OnSlot turns on child 1 as taps arrive.
			_showCountHelperInstance[i].SetActive(true);
			_showCountHelperInstance[i].transform.GetChild(0).gameObject.SetActive(true);
			_showCountHelperInstance[i].transform.GetChild(1).gameObject.SetActive(false);

			yield return new WaitForSeconds(0.5f);
		}

		// Step2 swaps moles for slots at the mosaic peak; Step2Complete then starts the input
		// stage.
		StartCoroutine(_mosaicEffect.SetMosaic(Step2, Step2Complete));
	}

	void Step2() {
		foreach(var mole in _mole) {
			mole.gameObject.SetActive(false);
		}

		foreach(var slot in _slot) {
			slot.SetActive(true);
		}

		// Clearing here makes the next tap land in marker 0.
		_slotIndex.Clear();
	}

	void Step2Complete()
	{
		StartCoroutine(UserClick());
	}

	IEnumerator UserClick() {
		Vector3 tempPos = m_uiCommonPopup.transform.localPosition;
		tempPos.x = 650.0f;
		m_uiCommonPopup.transform.GetChild(1).GetComponent<Text>().text = "TOUCH";
		m_uiCommonPopup.SetActive(true);
		for(int i = 0; i < 5; ++i)
		{
			tempPos.x -= 130.0f;
			m_uiCommonPopup.transform.localPosition = tempPos;
			yield return new WaitForSeconds(0.05f);
		}
		tempPos.x = 0.0f;
		m_uiCommonPopup.transform.localPosition = tempPos;
		yield return new WaitForSeconds(0.5f);
		// Taps are accepted from the moment the banner is centered, before it slides out.
		m_flagLockSlot = false;
		for(int i = 0; i < 5; ++i)
		{
			tempPos.x -= 130.0f;
			m_uiCommonPopup.transform.localPosition = tempPos;
			yield return new WaitForSeconds(0.05f);
		}
		m_uiCommonPopup.SetActive(false);
	}

	public void OnSlot(int slot) {
		Debug.Log(slot);
		// Taps outside the input stage are dropped without feedback.
		if(m_flagLockSlot) {
			return;
		}
		Singleton<SoundManager>.Instance.PlaySfx(4);

		// The marker is picked by the tap count before this tap is added, so the nth tap lights
		// marker n.
		GameObject temp = _showCountHelperInstance[_slotIndex.Count];
		
		temp.SetActive(true);
		temp.transform.GetChild(0).gameObject.SetActive(true);
		temp.transform.GetChild(1).gameObject.SetActive(true);

		StartCoroutine(SlotEffect(slot));
		_slotIndex.Add(slot);

		// With 3 moles shown, the third tap makes the count 3, locks input and starts the
		// transition to the replay.
		if(_slotIndex.Count >= _selectIndex.Count) {
			m_flagLockSlot = true;
			StartCoroutine(_mosaicEffect.SetMosaic(Step3, Step3Start));
		}
	}

	IEnumerator SlotEffect(int slot)
	{
		// Slot numbers without a matching effect child get no flash.
		if(_slotEffect.Count > slot)
		{
			_slotEffect[slot].SetActive(true);
			yield return new WaitForSeconds( 0.033f );
			_slotEffect[slot].SetActive(false);
			yield return new WaitForSeconds( 0.033f );
			_slotEffect[slot].SetActive(true);
			yield return new WaitForSeconds( 0.033f );
			_slotEffect[slot].SetActive(false);
		}
	}

	/// <summary>
	/// Puts the hammer over the first tapped slot before the board reappears. Its position is x =
	/// -1.63 + 2.1 × column and y = 1.86 − 2.1 × row, so slot 5 (column 2, row 1) goes to (2.57,
	/// -0.24).
	/// </summary>
	void Step3() {
		int temp = _slotIndex[0];
		Vector3 hammerPosition = _hammer.transform.localPosition;
		int x = temp%3;
		int y = temp/3;
		hammerPosition.x = -1.63f + 2.1f*x;
		hammerPosition.y = 1.86f + -2.1f*y;
		_hammer.transform.localPosition = hammerPosition;
		_hammer.SetActive(true);

		foreach(var mole in _mole) {
			mole.gameObject.SetActive(true);
		}

		foreach(var slot in _slot) {
			slot.SetActive(false);
		}
	}

	void Step3Start()
	{
		// Started by name; StopAllCoroutines in Pause still stops it.
		StartCoroutine("ShowHit");
	}

	IEnumerator ShowHit() {
		Vector3 tempPos = m_uiCommonPopup.transform.localPosition;
		tempPos.x = 650.0f;
		m_uiCommonPopup.transform.GetChild(1).GetComponent<Text>().text = "SHOW";
		m_uiCommonPopup.SetActive(true);
		for(int i = 0; i < 5; ++i)
		{
			tempPos.x -= 130.0f;
			m_uiCommonPopup.transform.localPosition = tempPos;
			yield return new WaitForSeconds(0.05f);
		}
		tempPos.x = 0.0f;
		m_uiCommonPopup.transform.localPosition = tempPos;
		yield return new WaitForSeconds(0.5f);
		for(int i = 0; i < 5; ++i)
		{
			tempPos.x -= 130.0f;
			m_uiCommonPopup.transform.localPosition = tempPos;
			yield return new WaitForSeconds(0.05f);
		}
		m_uiCommonPopup.SetActive(false);

		yield return new WaitForSeconds(0.5f);

		// _slotIndex has the same count here, because OnSlot locks input exactly when the counts
		// match.
		for(int i = 0; i < _selectIndex.Count; ++i) {
			
			int hammerIndex = _slotIndex[i];
			Vector3 hammerPosition = _hammer.transform.localPosition;
			int x = hammerIndex%3;
			int y = hammerIndex/3;
			hammerPosition.x = -1.63f + 2.1f*x;
			hammerPosition.y = 1.86f + -2.1f*y;
			_hammer.transform.localPosition = hammerPosition;

			GameObject hammerSprite = _hammer.transform.GetChild(0).gameObject;
			Hammer hammer = hammerSprite.GetComponent<Hammer>();

			hammer.Hit();

			int moleIndex = _selectIndex[i];
			Mole mole = _mole[moleIndex].GetComponent<Mole>();
			mole.Move();

			Singleton<SoundManager>.Instance.PlaySfx(2);

			// A tap scores only if it matches the mole at the same position, so the right slots
			// tapped in a different order still miss.
			if(_slotIndex[i] == _selectIndex[i]) {
				Singleton<SoundManager>.Instance.PlaySfx(1);

				++m_score;
				SetScoreInGame(m_score);
				// A hit adds 0.115, capped at _maxTime.
				_currentTime += _dummyTimePerSec;
				if(_currentTime > _maxTime) {
					_currentTime = _maxTime;
				}
				_hammerEffect.Show();
			} else {
				Singleton<SoundManager>.Instance.PlaySfx(0);

				// There is no floor here; Update clamps the value to zero on the next frame and
				// ends the game.
				_currentTime -= _dummyTimePerSec;
				GameObject temp = _showCountHelperInstance[i];
				temp.SetActive(true);
				temp.transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.gray;
				temp.transform.GetChild(1).GetComponent<SpriteRenderer>().color = Color.gray;

				_hammerMissEffect.Show();
			}
			yield return new WaitForSeconds(0.5f);
		}
		// Loops back to the next round: ReadyNextRound resets at the mosaic peak and Step1 starts it
		// after.
		StartCoroutine(_mosaicEffect.SetMosaic(ReadyNextRound, Step1));
	}

	/// <summary>
	/// Rewinds the schedule, so the next UpdateGameDiff reads entry 0.
	/// </summary>
	void InitGameDiff()
	{
		m_currentDiffStep = 0;
		m_diffStepBalanceIndex = 0;
	}

	void UpdateGameDiff()
	{
		// Once the schedule runs out, the last step stays in force.
		if(m_diffStepBalanceIndex >= m_diffStepBalance.Count)
		{
			return;
		}

		m_currentDiffStep = m_diffStepBalance[m_diffStepBalanceIndex];
		++m_diffStepBalanceIndex;
	}

	/// <summary>
	/// Runs at the mosaic peak: it advances difficulty one step and restores the markers to white,
	/// because misses gray them.
	/// </summary>
	void ReadyNextRound() {

		m_flagLockSlot = true;

		UpdateGameDiff();

		_hammer.SetActive(false);

		foreach(GameObject ob in _showCountHelperInstance)
		{
			ob.SetActive(false);
			ob.transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.white;
			ob.transform.GetChild(1).GetComponent<SpriteRenderer>().color = Color.white;
		}


		foreach(var mole in _mole) {
			mole.gameObject.SetActive(true);
		}

		foreach(var slot in _slot) {
			slot.SetActive(false);
		}

		for(int i = 0; i < _slotEffect.Count; ++i)
		{
			_slotEffect[i].SetActive(false);
		}
	}

	void SetScoreInGame(int score)
	{
		string str = score.ToString("D4");
		m_uiScore.text = str;
	}

	void completeMosaic()
	{
		Debug.Log("completeMosaic");
	}

	/// <summary>
	/// Full reset of score, timer and difficulty. The difficulty schedule is consumed once here for
	/// round 1.
	/// </summary>
	void StartGame()
	{
		InitGameDiff();
		UpdateGameDiff();

		m_flagLockSlot = true;

		_currentTime = _maxTime;
		m_score = 0;
		SetScoreInGame(0);
		_hammer.SetActive(false);

		foreach(Mole mole in _mole) {
			mole.gameObject.SetActive(true);
		}

		foreach(GameObject slot in _slot) {
			slot.SetActive(false);
		}

		foreach(GameObject ob in _showCountHelperInstance)
		{
			ob.SetActive(false);
			ob.transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.white;
			ob.transform.GetChild(1).GetComponent<SpriteRenderer>().color = Color.white;
		}

		Step1();
	}	

	public void OnStart()
	{
		Debug.Log("OnStart");
		StartGame();
	}

	/// <summary>
	/// Shows the game-over popup without updating the score texts or the saved best score.
	/// </summary>
	public void OnReset()
	{
		Pause();

		m_uiPopupGameOver.SetActive(true);
	}

	/// <summary>
	/// Continue keeps the score and difficulty, spends one key and restarts with a timer of 1.0,
	/// about 8.7 seconds of drain at 0.115 per second.
	/// </summary>
	public void OnAgainPlay()
	{
		AddScoreToLeaderBoard(m_score);

		--m_keyCount;
		PlayerPrefs.SetInt("keyCount", m_keyCount);
		m_uiContinueText.text = "CONTINUE\n" + m_keyCount.ToString();
		m_uiContinue.interactable = m_keyCount != 0;

		Singleton<SoundManager>.Instance.PlaySfx(3);

		_currentTime = 1.0f;
		m_uiPopupGameOver.SetActive(false);

		StartCoroutine(_mosaicEffect.SetMosaic(ReadyNextRound, Step1));
	}

	/// <summary>
	/// Unlike OnAgainPlay, this resets score and difficulty through StartGame.
	/// </summary>
	public void OnPlay()
	{
		AddScoreToLeaderBoard(m_score);

		Singleton<SoundManager>.Instance.PlaySfx(3);
		m_uiPopupGameOver.SetActive(false);

		StartGame();
	}

	public void OnLeaderboard()
	{
		AddScoreToLeaderBoard(m_score);

		Singleton<SoundManager>.Instance.PlaySfx(3);
		PlayGamesPlatform.Instance.ShowLeaderboardUI(Singleton<GameManager>.Instance.ID_LEADERBOARD);
	}

	public void OnShare()
	{
		AddScoreToLeaderBoard(m_score);
		
		Singleton<SoundManager>.Instance.PlaySfx(3);
		StartCoroutine(ShareScreenshot());
	}

	public void OnHome()
	{
		AddScoreToLeaderBoard(m_score);
		
		Singleton<SoundManager>.Instance.PlaySfx(3);
		SceneManager.LoadScene("Start");
	}

	/// <summary>
	/// CaptureScreenshot writes the file asynchronously, so the coroutine polls once per frame
	/// until it exists. The path assumes the capture lands under persistentDataPath, as it does on
	/// mobile.
	/// </summary>
	private IEnumerator ShareScreenshot()
	{
		string filename = $"screen_{DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss")}.png";
		ScreenCapture.CaptureScreenshot(filename);
		string fullpath = Application.persistentDataPath + "/" + filename;
		while(!System.IO.File.Exists(fullpath))
		{
			Debug.Log("Screenshot wait!!");
			yield return null;
		}

		string msg = $"Look at my score. It's a whopping {m_score} points.";
		GeneralShare.ShareAndroidImageWithText(fullpath, "Remember WHACK A MOLE", msg, null);

		Debug.Log("Screenshot success!!");
	}

	/// <summary>
	/// Reports only while signed in; the callback only logs the result.
	/// </summary>
	void AddScoreToLeaderBoard(int score)
	{
		if (Social.localUser.authenticated)
        {
            Social.ReportScore(score, Singleton<GameManager>.Instance.ID_LEADERBOARD, success => {
                if (success) {
                    Debug.Log("Update Score Success");
				} else {
					Debug.Log("Update Score Fail");
				}
            });
        }
	}
}
