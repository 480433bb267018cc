/*
 * Drives the game through text commands given to Program.Run and checks screen text, saved prefs
 * and printed sound lines. Run captures console output around the commands, ShowRound reads the
 * moles printed while a round is shown, and Tap clicks them back. Each test calls Program.Start
 * first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
	public static string Run(params string[] commands)
	{
		// The commands run in the given order inside one capture, so the returned text holds every
		// line printed during all of them.
		return SoundTests.Capture(() => {
			foreach(string command in commands) {
				Program.Run(command);
			}
		});
	}

	public static string TextOf(string name)
	{
		return GameObject.Find(name).GetComponent<Text>().text;
	}

	/// <summary>Waits until the slots take taps; returns the moles shown meanwhile, which Game prints one a line.</summary>
	static int[] ShowRound()
	{
		string shown = "";
		// Polls in 0.1 s steps until Slot0 exists, giving up after 200 steps, about 20 s.
		for(int i = 0; i < 200 && GameObject.Find("Slot0") == null; ++i) {
			shown += Run("wait 0.1");
		}
		Run("wait 1.3");
		// Only lines that parse as whole numbers count as moles; "play ..." lines and other output
		// are dropped.
		return shown.Split('\n').Where(line => int.TryParse(line, out _)).Select(int.Parse).ToArray();
	}

	/// <summary>Taps the slots, then waits out the replay.</summary>
	static string Tap(IEnumerable<int> slots)
	{
		// For slots 4, 0, 7 this runs "click Slot4", "click Slot0", "click Slot7", "wait 5".
		return Run(slots.Select(slot => "click Slot" + slot).Append("wait 5").ToArray());
	}

	[Fact]
	public void TheSameSlotsInTheSameOrderScoreAndAWrongSlotIsAMiss()
	{
		Program.Start();
		Run("click Game");
		int[] moles = ShowRound();
		Tap(moles);
		Assert.Equal("0003", TextOf("Score"));

		moles = ShowRound();
		// Moves the first mole one slot on, with 8 wrapping to 0, so exactly one tap misses; the
		// score then rises only from 0003 to 0005, and the replay plays sfx0 once.
		moles[0] = (moles[0] + 1) % 9;
		string replay = Tap(moles);
		Assert.Equal("0005", TextOf("Score"));
		Assert.Single(replay.Split('\n'), line => line.StartsWith("play sfx0"));
	}

	[Fact]
	public void FiveRoundsOfThreeMolesThenFive()
	{
		Program.Start();
		Run("click Game");
		for(int round = 0; round < 5; ++round) {
			int[] moles = ShowRound();
			Assert.Equal(3, moles.Length);
			Tap(moles);
		}
		Assert.Equal(5, ShowRound().Length);
	}

	[Fact]
	public void GameOverKeepsTheBestScore()
	{
		Program.Start();
		Run("click Game");
		Tap(ShowRound());
		// Thirty seconds lets the round's time run out, so the game-over screen shows.
		Run("wait 30");
		Assert.Equal("0003", TextOf("GameOverScore"));
		Assert.Equal("0003", TextOf("BestScore"));

		Run("click Play", "wait 30");
		Assert.Equal("0000", TextOf("GameOverScore"));
		Assert.Equal("0003", TextOf("BestScore"));
	}

	[Fact]
	public void ContinueSpendsAKeyAndKeepsTheScore()
	{
		Program.Start();
		PlayerPrefs.SetInt("keyCount", 1);
		Run("click Game");
		Tap(ShowRound());
		Run("wait 30");
		Assert.Equal("CONTINUE\n1", TextOf("ContinueText"));

		Run("click Continue", "wait 0.02");
		Assert.Equal(0, PlayerPrefs.GetInt("keyCount", -1));
		Assert.Null(GameObject.Find("GameOver"));
		Assert.Equal(1.0, GameObject.Find("TimeBar").transform.localPosition.x, 2);
		Assert.Equal("0003", TextOf("Score"));
	}

	[Fact]
	public void TheTitleRegistersItsClipsOnceOverSeveralVisits()
	{
		Program.Start();
		Run("click Game", "wait 1", "click Home", "wait 0.1", "click Game", "wait 1", "back", "wait 0.1");
		Assert.NotNull(GameObject.Find("Title"));
		// Five effects were registered, so a sixth index plays nothing.
		Assert.Equal("", SoundTests.Capture(() => Singleton<SoundManager>.Instance.PlaySfx(5)));
	}

	[Fact]
	public void TheLogoLaysOutOneGlyphACharacterWithTheSpaceInTheLastCell()
	{
		Program.Start();
		RawImage[] glyphs = Object.FindObjectsOfType<RawImage>();
		Assert.Equal("Mole and Jump".Length, glyphs.Length);
		Assert.Equal(160.0f, glyphs[4].transform.localPosition.x);
		// 0.03703704 is 1/27, one cell's width; glyph 4 is the space after "Mole" and is drawn
		// from the last cell, while 'J' takes cell 9.
		Assert.Equal(1.0f - 0.03703704f, glyphs[4].uvRect.x, 5);
		Assert.Equal(('J' - 'A') * 0.03703704f, glyphs[9].uvRect.x, 5);
	}
}
