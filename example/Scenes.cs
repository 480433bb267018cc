using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the scene files would hold: the objects, the inspector fields and the button wiring, built in
/// code. Prefabs sit under an inactive holder so that they run no messages themselves.
/// </summary>
public static class Scenes {
	public static void Register () {
		Engine.Register("Start", BuildStart);
		Engine.Register("Game", BuildGame);
		Engine.Register("Jump", BuildJump);
	}

	static GameObject Make (string name, Transform parent = null, float x = 0.0f, float y = 0.0f) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0.0f);
		return go;
	}

	static T Make<T> (string name, Transform parent = null, float x = 0.0f, float y = 0.0f) where T : Component {
		return Make(name, parent, x, y).AddComponent<T>();
	}

	static Text Label (string name, Transform parent, float x, float y, string text) {
		Text label = Make<Text>(name, parent, x, y);
		label.text = text;
		return label;
	}

	static Button Button (string name, Transform parent, float x, float y, Action onClick) {
		Button button = Make<Button>(name, parent, x, y);
		button.onClick.AddListener(onClick);
		return button;
	}

	static Transform Prefabs () {
		GameObject holder = Make("Prefabs");
		holder.SetActive(false);
		return holder.transform;
	}

	static AudioClip[] Clips (string name, int count) {
		AudioClip[] clips = new AudioClip[count];
		for(int i = 0; i < count; ++i) {
			clips[i] = new AudioClip(name + i);
		}
		return clips;
	}

	static void BuildStart () {
		Transform prefabs = Prefabs();
		Title title = Make<Title>("Title");
		title.m_music = Clips("bgm", 2);
		title.m_sfx = Clips("sfx", 5);

		MyText logo = Make<MyText>("Logo", null, -160.0f, 200.0f);
		logo.m_instanceAlphabet = Make<RawImage>("Glyph", prefabs).gameObject;
		logo.m_text = "Mole and Jump";
		logo.m_color = new Color(1.0f, 0.8f, 0.0f);

		Label("Touch", null, 0.0f, -100.0f, "TOUCH").gameObject.AddComponent<Blink>();
		Button("Game", null, -100.0f, -250.0f, () => title.OnPlay("Game"));
		Button("Jump", null, 100.0f, -250.0f, () => title.OnPlay("Jump"));
	}

	static void BuildGame () {
		Transform prefabs = Prefabs();
		GameObject camera = Make("Main Camera");
		camera.AddComponent<Camera>();
		Game game = camera.AddComponent<Game>();
		camera.AddComponent<Mosaic>()._mat = new Material();

		// The 3x3 grid that Game.Step3 puts the hammer on.
		game._mole = new Mole[9];
		game._slot = new GameObject[9];
		game._slotEffectObject = Make("SlotEffects").transform;
		for(int i = 0; i < 9; ++i) {
			float x = -1.63f + 2.1f * (i % 3), y = 1.86f - 2.1f * (i / 3);
			Mole mole = Make<Mole>("Mole" + i, null, x, y);
			mole.gameObject.AddComponent<Animator>();
			mole._moleSprite = Make<SpriteRenderer>("MoleSprite", mole.transform, 0.0f, -0.5f).gameObject;
			game._mole[i] = mole;
			int slot = i;
			game._slot[i] = Button("Slot" + i, null, x, y, () => game.OnSlot(slot)).gameObject;
			Make("SlotEffect" + i, game._slotEffectObject, x, y);
		}

		game._hammer = Make("Hammer");
		GameObject hammer = Make("HammerSprite", game._hammer.transform);
		hammer.AddComponent<Hammer>();
		hammer.AddComponent<Animator>();

		game._showCountHelper = Make("Marker", prefabs);
		Make<SpriteRenderer>("Shown", game._showCountHelper.transform);
		Make<SpriteRenderer>("Tapped", game._showCountHelper.transform);
		game._showCountHelperParnet = Make("Markers", null, -2.7f, 4.0f).transform;
		game._progressBar = Make("TimeBar", null, 2.3f, 4.6f).transform;

		game.m_uiCommonPopup = Make("Popup");
		Make("PopupBack", game.m_uiCommonPopup.transform);
		Label("PopupText", game.m_uiCommonPopup.transform, 0.0f, 0.0f, "");
		game.m_uiScore = Label("Score", null, 0.0f, 5.2f, "0000");

		game._hammerEffect = Make<HammerEffect>("HitEffect");
		game._hammerMissEffect = Make<HammerEffect>("MissEffect");
		for(int i = 0; i < 3; ++i) {
			Make("HitFrame" + i, game._hammerEffect.transform);
			Make("MissFrame" + i, game._hammerMissEffect.transform);
		}

		game.m_uiPopupGameOver = Make("GameOver");
		Transform over = game.m_uiPopupGameOver.transform;
		game.m_uiGameOverScore = Label("GameOverScore", over, 0.0f, 100.0f, "");
		game.m_uiGameOverBestScore = Label("BestScore", over, 0.0f, 50.0f, "");
		Button("Play", over, 0.0f, -50.0f, game.OnPlay);
		game.m_uiContinue = Button("Continue", over, 0.0f, -100.0f, game.OnAgainPlay);
		game.m_uiContinueText = Label("ContinueText", game.m_uiContinue.transform, 0.0f, 0.0f, "CONTINUE");
		Button("Leaderboard", over, -100.0f, -150.0f, game.OnLeaderboard);
		Button("Share", over, 0.0f, -150.0f, game.OnShare);
		Button("Home", over, 100.0f, -150.0f, game.OnHome);

		Button("Start", null, -1.0f, -5.0f, game.OnStart);
		Button("Reset", null, 1.0f, -5.0f, game.OnReset);
	}

	static RawImage[] Digits (string name, Transform parent, float y) {
		RawImage[] digits = new RawImage[3];
		for(int i = 0; i < 3; ++i) {
			digits[i] = Make<RawImage>(name + i, parent, 40.0f * (i - 1), y);
		}
		return digits;
	}

	static void BuildJump () {
		Transform prefabs = Prefabs();
		Make("Main Camera").AddComponent<Camera>();
		GameObject background = Make("Background");
		Make<Star>("Stars").m_start = Make<SpriteRenderer>("Star", prefabs).gameObject;

		Transform level = Make("Level").transform;
		GameScript script = Make<GameScript>("GameScript", level);
		script.m_background = background;
		// Ball and walls are boxes of size 0.01 times their scale: the ball 0.5 across, a wall 0.2 high.
		// A wall's box covers only half of the width that GameScript spaces the walls by, so each row
		// has gaps that the ball can swing through.
		script.m_ball = Make("Ball", level, 0.0f, -3.0f);
		script.m_ball.transform.localScale = Vector3.one * 50.0f;
		script.m_ball.AddComponent<Ball>();
		script.m_ball.AddComponent<Collider2D>().size = new Vector3(0.01f, 0.01f, 1.0f);
		script.m_wall = Make("Wall", level, 0.0f, -4.2f);
		script.m_wall.transform.localScale = new Vector3(4200.0f, 20.0f, 1.0f);
		script.m_wall.AddComponent<Wall>();
		script.m_wall.AddComponent<Collider2D>().size = new Vector3(0.005f, 0.01f, 1.0f);

		script.m_particle = Make("Trail", prefabs);
		script.m_particle.AddComponent<Particle>();
		script.m_particle.AddComponent<SpriteRenderer>();
		script.m_fire = Make("Spark", prefabs);
		script.m_fire.AddComponent<Fire>();
		script.m_fire.AddComponent<SpriteRenderer>();

		script.m_uiScore = Digits("Score", null, 300.0f);
		script.m_popupGameOver = Make("GameOver");
		Transform over = script.m_popupGameOver.transform;
		script.m_uiGameoverScore = Digits("GameOverScore", over, 100.0f);
		script.m_uiGameoverBestscore = Digits("BestScore", over, 50.0f);
		Button("Retry", over, 0.0f, -50.0f, script.OnRetry);
		Button("Home", over, -100.0f, -150.0f, script.OnHome);
		Button("Share", over, 0.0f, -150.0f, script.OnShare);
		Button("Rank", over, 100.0f, -150.0f, script.OnRank);
		Button("Ad", over, 0.0f, -200.0f, script.ShowAd);
	}
}
