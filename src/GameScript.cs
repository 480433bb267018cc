/*
 * Runs a one-tap climbing game: the ball slides sideways and bounces between rows of walls, and
 * each tap swings it over a pivot into the row above. Start lays out six rows of eight walls that
 * act as a ring. After each swing, ReStartFire moves the lowest row above the highest, and score
 * modulo the row count picks which row that is. Update moves the ball and camera, and
 * OnCollisionBall decides between a bounce and game over. GameOver stops every coroutine before
 * ShowPopup saves the best score and counts down to an interstitial ad, and OnRetry restores the
 * start layout without creating new objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameScript : MonoBehaviour {
	public GameObject m_ball;
	[Space (10)]
	public GameObject m_wall;
	public GameObject m_popupGameOver;
	public GameObject m_particle;
	public GameObject m_background;
	public RawImage[] m_uiScore;
	public RawImage[] m_uiGameoverScore;
	public RawImage[] m_uiGameoverBestscore;
	public GameObject m_fire;

	/// <summary>
	/// Game overs left before an interstitial is tried; it is stored in PlayerPrefs so the
	/// countdown carries over between sessions.
	/// </summary>
	int m_current_adcount;
	bool m_rotating = false;
	bool m_gameover = false;
	Vector3 m_ballStartPosition;
	Vector3 m_cameraStartPosition;
	bool m_movingRight = true;
	bool m_up = false;
	/// <summary>
	/// Height the ball may bounce up to before m_up is cleared; it rises by 2.4 after each swing
	/// and also marks which walls are fatal during a swing.
	/// </summary>
	float m_upLimit = -3.1f;
	int m_score = 0;
	int m_bestscore = 0;

	[Header ("공의 회전 이동에 관련해서")]

	[Tooltip ("Arbitary text message")]
	public float m_a1 = 360.0f;

	public float m_a2 = 900.0f;
	public float m_a3 = 1.2f;
	public float m_a4 = 1.4f;

	[Header ("공의 직진 이동에 관해서")]
	public float m_b1 = 1.2f;
	public float m_b2 = 0.3f;

	[Header ("벽에 관해서")]
	[Tooltip ("벽 스케일 최소값")]
	public int m_c1 = 25;
	[Tooltip ("벽 스케일 최대값")]
	public int m_c2 = 35;
	[Tooltip ("벽과 벽 사이 간격")]
	public float m_c3 = 0.1f;

	[Space (10)]
	public int m_min_adcount = 3;
	public int m_max_adcount = 7;

	List<GameObject> m_particleInstance = new List<GameObject> ();
	/// <summary>
	/// Rows of walls used as a ring: row score % count is the lowest one and is moved to the top
	/// after each swing.
	/// </summary>
	List<List<GameObject> > m_hurdle = new List<List<GameObject> > ();

	const string PLAYERPREFS_ADCOUNT = "Ad Count";
	const string PLAYERPREFS_BESTSCORE = "Best Score";
	private BannerView m_bannerView;
	private InterstitialAd m_interstitial;
	private static GameScript s_gamescript = null;

	List<GameObject> m_fireInstance = new List<GameObject> ();
	 
	/// <summary>
	/// Returns the instance set in Start, so it is null until a GameScript has started.
	/// </summary>
	public static GameScript Instance () {
		return s_gamescript;
	}
    
	void Start () {
		s_gamescript = this;

		m_ballStartPosition = m_ball.transform.localPosition;
		m_cameraStartPosition = Camera.main.transform.localPosition;
		m_popupGameOver.SetActive (false);

		m_movingRight = (UnityEngine.Random.Range (0.0f, 1.0f) > 0.5f);

		Vector3 t = m_ball.transform.localPosition;
		t.x = -10.0f;
		t.y += m_a3;
		m_upLimit = -3.0f;

		// -1 means no stored value; Random.Range with ints excludes the maximum, so a fresh count
		// with the defaults is 3 to 6.
		m_current_adcount = PlayerPrefs.GetInt (PLAYERPREFS_ADCOUNT, -1);
		if (m_current_adcount == -1) {
			m_current_adcount = UnityEngine.Random.Range (m_min_adcount, m_max_adcount);
			PlayerPrefs.SetInt (PLAYERPREFS_ADCOUNT, m_current_adcount);
		}

		m_bestscore = PlayerPrefs.GetInt (PLAYERPREFS_BESTSCORE, 0);

		SoundManager.Instance.RandomizeMusic ();

		RequestBanner ();
		RequestInterstitial ();

		for (int j = 0; j < 6; j++) {
			List<GameObject> tWall = new List<GameObject> ();

			// With the defaults 25 and 35, widths are multiples of 10 from 250 to 340, and spacing
			// scales them by 0.01 into world units.
			int nWidth = UnityEngine.Random.Range (m_c1, m_c2) * 10;
			for (int i = 0; i < 8; i++) {
				GameObject wall = Instantiate (m_wall, t, transform.rotation, transform.parent);
				Vector3 wscale = wall.transform.localScale;
				wscale.x = nWidth;
				wall.transform.localScale = wscale;

				// Centres are spaced by half this width, plus half the next width, plus the m_c3
				// gap; widths 300 then 260 advance x by 1.5 + 1.3 + 0.1 = 2.9.
				t.x += wscale.x * 0.5f * 0.01f;
				nWidth = UnityEngine.Random.Range (m_c1, m_c2) * 10;
				t.x += nWidth * 0.5f * 0.01f;
				t.x += m_c3;

				wall.GetComponent<Wall> ().m_wallIndex = i + 1;
				
				tWall.Add (wall);
			}
			m_wall.GetComponent<Wall> ().m_wallIndex = 0;
			t.x = -10.0f;
			// Rows sit m_a3 * 2 apart, 2.4 by default, which is the same step ReStartFire uses to
			// raise rows and m_upLimit.
			t.y += m_a3 * 2.0f;
			
			m_hurdle.Add (tWall);
		}
		
		// Both pools are filled once and reused: Particle_Run cycles the ten trail particles, and
		// GameOver fires all twenty fire objects.
		if (m_particle) {
			for (int i = 0; i < 10; i++) {
				GameObject particle = Instantiate (m_particle);
				particle.SetActive (false);
				m_particleInstance.Add (particle);
			}
		}

		if (m_fire) {
			for (int i = 0; i < 20; i++) {
				GameObject fire = Instantiate (m_fire);
				fire.SetActive (false);
				m_fireInstance.Add (fire);
			}
		}

		StartCoroutine ("Particle_Run");
	}

	/// <summary>
	/// Drops a trail particle at the ball every 0.1 s in round-robin order, so each of the ten is
	/// reused after 1 s and Go restarts it even if its fade has not finished.
	/// </summary>
	IEnumerator Particle_Run () {
		int i = -1;
		while (!m_gameover && m_particleInstance.Count > 0) {
			i++;
			if (i >= m_particleInstance.Count) {
				i = 0;
			}
			
			m_particleInstance [i].GetComponent<Particle> ().Go (
				m_ball.transform.localPosition,
				m_ball.transform.localRotation
			);

			yield return new WaitForSeconds (0.1f);
		}
	}

	void Update () {
		if ((Application.platform == RuntimePlatform.Android) && Input.GetKey (KeyCode.Escape)) {
			SceneManager.LoadScene ("start");
		}

		Vector3 background_position = m_background.transform.localPosition;
		background_position.y = Camera.main.transform.localPosition.y;
		m_background.transform.localPosition = background_position;

		Vector3 cameraLocalPosition = Camera.main.transform.localPosition;
		Vector3 ballLocalPosition = m_ball.transform.localPosition;
		// Horizontal tracking pauses during a swing; otherwise the camera stays within 1 unit of
		// the ball on either side.
		if (!m_rotating) {
			if ((cameraLocalPosition.x - 1.0f) > ballLocalPosition.x) {
				cameraLocalPosition.x = ballLocalPosition.x + 1.0f;
			} else if ((cameraLocalPosition.x + 1.0f) < ballLocalPosition.x) {
				cameraLocalPosition.x = ballLocalPosition.x - 1.0f;
			}
		}
        
		// Keeps the ball between 1 and 3.5 units below the camera; a ball at y 5 with the camera
		// at 9 moves the camera to 8.5.
		if ((cameraLocalPosition.y - 3.5f) > ballLocalPosition.y) {
			cameraLocalPosition.y = ballLocalPosition.y + 3.5f;
		} else if ((cameraLocalPosition.y - 1.0f) < ballLocalPosition.y) {
			cameraLocalPosition.y = ballLocalPosition.y + 1.0f;
		}

		// These limits are applied after following, so they override tracking near the side edges
		// and at the top.
		if (cameraLocalPosition.x < -7.2f)
			cameraLocalPosition.x = -7.2f;
		if (cameraLocalPosition.x > 7.2f)
			cameraLocalPosition.x = 7.2f;
        
		if (cameraLocalPosition.y < 0.0f)
			cameraLocalPosition.y = 0.0f;
		if (cameraLocalPosition.y > 100.0f)
			cameraLocalPosition.y = 100.0f;
		Camera.main.transform.localPosition = cameraLocalPosition;


		// The camera code above still runs after game over and during a swing; the ball motion
		// below does not.
		if (m_gameover) {
			return;
		}

		if (m_rotating) {
			return;
		}

		//공 직진 좌우이동
		float deltaX = m_movingRight ? m_b1 : -m_b1;
		deltaX *= Time.deltaTime;
		float x = m_ball.gameObject.transform.localPosition.x + deltaX;

		//공 직진 상하이동
		float deltaY = m_up ? m_b2 : -m_b2;
		deltaY *= Time.deltaTime;
		float y = m_ball.gameObject.transform.localPosition.y + deltaY;

		m_ball.gameObject.transform.localPosition = new Vector3 (x, y, m_ball.gameObject.transform.localPosition.z);

		Vector3 scale = m_ball.gameObject.transform.localScale;
		// Squash depends on depth below m_upLimit: at m_upLimit the sine is -1 and the ball is 50
		// by 50, one unit lower gives 60 by 40, two units lower gives 70 by 30, and the pattern
		// repeats every four units.
		scale.x = 50.0f + (Mathf.Sin (Mathf.Deg2Rad * ((m_upLimit - y) * 90.0f + 270.0f)) + 1.0f) * 10.0f;
		scale.y = 50.0f - (Mathf.Sin (Mathf.Deg2Rad * ((m_upLimit - y) * 90.0f + 270.0f)) + 1.0f) * 10.0f;
		m_ball.gameObject.transform.localScale = scale;

		// Leaving the band from -10.5 to 10.5 on x ends the game.
		if (m_ball.transform.localPosition.x > 10.5f || m_ball.transform.localPosition.x < -10.5f) {
			GameOver ();
		}

		// Rising past m_upLimit turns a bounce back into a fall.
		if (m_up && m_upLimit < y) {
			m_up = false;
		}

		// The coroutine sets m_rotating in its first step, which runs immediately, so later frames
		// return early until the swing ends.
		if (Input.GetMouseButtonDown (0)) {
			SoundManager.Instance.PlaySfx (4);
			StartCoroutine ("ReStartFire");
		}
	}

	void LateUpdate () {
		
	}

	IEnumerator ReStartFire () {
		m_rotating = true;
		m_ball.transform.localScale = Vector3.one * 50.0f;

		// The pivot sits m_a4 above the ball, so a half turn lifts the ball by 2 * m_a4, which is
		// 2.8 by default.
		Vector3 center = new Vector3 (m_ball.gameObject.transform.localPosition.x,
			                 m_ball.gameObject.transform.localPosition.y + m_a4,
			                 m_ball.gameObject.transform.localPosition.z);

		// Step sizes use only the current frame's deltaTime; at 60 fps that is 6 degrees per
		// frame, about 30 frames for the half turn.
		float degreePerOneGlobal = m_a1 * Time.deltaTime;
		float degreePerOneLocal = m_a2 * Time.deltaTime;
		float sumDegree = 0.0f;

		while (sumDegree < 180.0f) {
			// Positive z rotation is counterclockwise, so moving right swings the ball up the
			// right side of the pivot; sumDegree adds the absolute step in either direction.
			float degree = m_movingRight ? degreePerOneGlobal : -degreePerOneGlobal;
			Vector3 newPos = RotatePointAroundPivot (m_ball.gameObject.transform.localPosition, center,
				new Vector3 (0.0f, 0.0f, degree));
			m_ball.gameObject.transform.localPosition = newPos;
			m_ball.transform.localRotation =
				m_ball.transform.localRotation * Quaternion.AngleAxis (degreePerOneLocal, Vector3.forward);

			sumDegree += m_movingRight ? degree : -degree;

			yield return new WaitForEndOfFrame ();
		}

		m_upLimit += 2.4f;
		// Read before m_score increments: with six rows at score 0, row 0 goes above row 5, then
		// at score 1 row 1 goes above row 0, and so on.
		int latestIndex = m_score % m_hurdle.Count;
		m_rotating = false;
		m_movingRight = !m_movingRight;

		m_wall.transform.localPosition = new Vector3 (m_wall.transform.localPosition.x,
			m_upLimit - 1.2f, m_wall.transform.localPosition.z);

		int maxIndex = (m_hurdle.Count - 1 + m_score) % m_hurdle.Count;
		// The new height comes from the first wall of the highest row; x positions and widths stay
		// as they were built.
		float newY = m_hurdle [maxIndex] [0].transform.localPosition.y + 2.4f;
		for (int i = 0; i < m_hurdle [latestIndex].Count; i++) {
			Vector3 rPos = m_hurdle [latestIndex] [i].transform.localPosition;
			rPos.y = newY;
			m_hurdle [latestIndex] [i].transform.localPosition = rPos;
		}

		m_ball.transform.localEulerAngles = Vector3.zero;

		m_score++;
		SetScoreInGame (m_score);

		SoundManager.Instance.PlaySfx (3);
	}

	public Vector3 RotatePointAroundPivot (Vector3 point, Vector3 pivot, Vector3 angles) {
		Vector3 dir = point - pivot; // get point direction relative to pivot
		dir = Quaternion.Euler (angles) * dir; // rotate it
		point = dir + pivot; // calculate rotated point
		return point; // return it
	}

	public void OnCollisionBall (Collider2D other) {
		if (m_rotating) {
			// During a swing, touching a wall at or above m_upLimit ends the game, since m_upLimit
			// is not yet raised for this swing; outside a swing, any contact starts an upward
			// bounce.
			if (other.transform.localPosition.y >= m_upLimit) {
				GameOver ();
				return;
			}
		} else {
			m_up = true;
		}
	
		SoundManager.Instance.PlaySfx (1);
	}

	void GameOver () {
		Debug.Log ("GameOver");
		m_gameover = true;

		// This stops Particle_Run, any swing in progress and any pending screenshot share before
		// ShowPopup is started.
		StopAllCoroutines ();

		for (int i = 0; i < m_fireInstance.Count; i++) {
			m_fireInstance [i].GetComponent<Fire> ().Go (m_ball.transform.localPosition);
		}

		SoundManager.Instance.PlaySfx (0);

		Social.ReportScore (m_score, "YOUR_LEADERBOARD_ID", success => {
			if (success) {
				Debug.Log ("report score success!!");
			} else {
				Debug.Log ("report score fail!!");
			}
		});

		StartCoroutine ("ShowPopup");
	}

	IEnumerator ShowPopup () {
		yield return new WaitForSeconds (0.5f);

		CheckInterstitialAd ();

		// The best score is saved only when it is beaten, and before the popup digits are filled.
		if (m_bestscore < m_score) {
			m_bestscore = m_score;
			PlayerPrefs.SetInt (PLAYERPREFS_BESTSCORE, m_bestscore);
		}

		SetScoreInPopup (m_score);
		SetBestScoreInPopup (m_bestscore);
		m_popupGameOver.SetActive (true);
	}

	void CheckInterstitialAd () {
		m_current_adcount--;
		// If no ad is loaded, the count keeps falling below zero and the next game over tries
		// again; a stored value of exactly -1 is read by Start as no value and replaced with a
		// fresh count.
		if (m_current_adcount <= 0) {
			if (m_interstitial.IsLoaded ()) {
				m_interstitial.Show ();
				// A new interstitial is requested right after showing, so one can load before the
				// next countdown ends.
				RequestInterstitial ();
				m_current_adcount = UnityEngine.Random.Range (m_min_adcount, m_max_adcount);
			}
		}

		PlayerPrefs.SetInt (PLAYERPREFS_ADCOUNT, m_current_adcount);
	}

	public void OnHome () {
		SoundManager.Instance.PlaySfx (2);

		SceneManager.LoadScene ("start");
	}

	public void OnRetry () {
		SoundManager.Instance.PlaySfx (2);

		m_popupGameOver.SetActive (false);

		m_ball.transform.localPosition = m_ballStartPosition;
		m_ball.transform.localRotation = Quaternion.identity;

		Camera.main.transform.localPosition = m_cameraStartPosition;

		m_gameover = false;
		m_rotating = false;
		// The direction alternates between retries, unlike the random pick in Start.
		m_movingRight = !m_movingRight;
		m_score = 0;

		m_wall.transform.localPosition = new Vector3 (m_wall.transform.localPosition.x, -4.2f, m_wall.transform.localPosition.z);

		float t = m_ball.transform.localPosition.y;
		t += m_a3;
		m_upLimit = -3.0f;

		// Rows are re-laid in index order from the ball's start height, so row 0 is lowest again
		// to match score 0 in ReStartFire; x positions are kept.
		for (int j = 0; j < m_hurdle.Count; j++) {
			for (int i = 0; i < m_hurdle [j].Count; i++) {
				Vector3 rPos = m_hurdle [j] [i].transform.localPosition;
				rPos.y = t;
				m_hurdle [j] [i].transform.localPosition = rPos;
			}
			t += m_a3 * 2.0f;
		}

		SetScoreInGame (0);

		StartCoroutine ("Particle_Run");
	}

	public void OnShare () {
		StartCoroutine ("ShareScreenshot");
	}

	public void OnRank () {
		GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI ("YOUR_LEADERBOARD_ID");
	}

	void SetScoreInGame (int score) {
		SetScore (m_uiScore, score);
	}

	void SetScoreInPopup (int score) {
		SetScore (m_uiGameoverScore, score);
	}

	void SetBestScoreInPopup (int score) {
		SetScore (m_uiGameoverBestscore, score);
	}

	void SetScore (RawImage[] uiScore, int score) {
		// Only three digit images are set, so scores above 999 show as 999 and each array needs at
		// least three elements.
		if (score > 999) {
			score = 999;
		}
        
		// Each digit selects one tenth of a texture laid out as ten columns, column n for digit n;
		// 472 gives u offsets 0.4, 0.7 and 0.2.
		int first = score / 100;
		Rect rect = uiScore [0].uvRect;
		rect.x = 0.1f * first;
		rect.y = 0.0f;
		rect.width = 0.1f;
		rect.height = 1.0f;
		uiScore [0].uvRect = rect;

		int second = (score - 100 * first) / 10;
		rect = uiScore [1].uvRect;
		rect.x = 0.1f * second;
		rect.y = 0.0f;
		rect.width = 0.1f;
		rect.height = 1.0f;
		uiScore [1].uvRect = rect;

		int third = score - 100 * first - 10 * second;
		rect = uiScore [2].uvRect;
		rect.x = 0.1f * third;
		rect.y = 0.0f;
		rect.width = 0.1f;
		rect.height = 1.0f;
		uiScore [2].uvRect = rect;
	}

	public void ShowAd () {
		if (UnityEngine.Advertisements.Advertisement.IsReady ()) {
			UnityEngine.Advertisements.Advertisement.Show ();
		}
	}

	void RequestBanner () {
		string adUnitId = "YOUR_BANNER_AD_UNIT_ID";

		// Create a standard banner at the bottom of the screen.
		BannerView bannerView = new BannerView (adUnitId, AdSize.Banner, AdPosition.Bottom);
		// Called when an ad request has successfully loaded.
		bannerView.OnAdLoaded += this.BannerView_OnAdLoaded;
		// Called when an ad request failed to load.
		bannerView.OnAdFailedToLoad += this.BannerView_OnAdFailedToLoad;
		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder ().Build ();
		// Load the banner with the request.
		bannerView.LoadAd (request);

		// The view is kept in m_bannerView so OnDestroy can hide and destroy it.
		bannerView.Show ();
		m_bannerView = bannerView;

		Debug.Log (adUnitId);
	}

	void BannerView_OnAdLoaded (object sender, EventArgs e) {
		Debug.Log ("BannerView_OnAdLoaded");
	}

	void BannerView_OnAdFailedToLoad (object sender, AdFailedToLoadEventArgs e) {
		Debug.Log ("BannerView_OnAdFailedToLoad");
		Debug.Log ("Ad failed to load: " + e.Message);
	}

	void RequestInterstitial () {
		string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

		// Create an interstitial ad.
		InterstitialAd interstitial = new InterstitialAd (adUnitId);
		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder ().Build ();
		// Load the interstitial with the request.
		interstitial.LoadAd (request);
		m_interstitial = interstitial;
	}

	public void OnDestroy () {
		Debug.LogError ("OnDestroy");
		if (m_bannerView != null) {
			m_bannerView.Hide (); 
			m_bannerView.Destroy ();
		}
		if (m_interstitial != null) {
			m_interstitial.Destroy ();
		}
	}

	IEnumerator ShareScreenshot () {
		// The timestamp keeps each capture separate; the file is expected under
		// persistentDataPath, and the loop checks once per frame because the capture is written
		// after this call returns.
		string filename = string.Format ("screen_{0}.png", DateTime.Now.ToString ("yyyy-MM-dd_HH-mm-ss"));
		ScreenCapture.CaptureScreenshot (filename);
		string fullpath = Application.persistentDataPath + "/" + filename;

		while (!System.IO.File.Exists (fullpath)) {
			Debug.Log ("Screenshot wait!!");
			yield return 0;
		}

		string msg = string.Format ("Look at my score. It's a whopping {0} points.", m_score);
		GeneralShare.ShareAndroidImageWithText (fullpath, "Timing Jump Jump", msg, null);
		Debug.Log ("Screenshot success!!");
	}
}
