using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JumpTests
{
	/// <summary>With this seed the ball starts leftwards, a tap 0.5 s after the click finds a gap above it and one after 1.5 s a wall.</summary>
	static void OpenJump()
	{
		Program.Start();
		UnityEngine.Random.InitState(1);
		GameTests.Run("click Jump", "wait 0.1");
	}

	static int Digit(string name)
	{
		return (int)System.Math.Round(GameObject.Find(name).GetComponent<RawImage>().uvRect.x * 10.0f);
	}

	static int Score(string name)
	{
		return Digit(name + "0") * 100 + Digit(name + "1") * 10 + Digit(name + "2");
	}

	static float Y(string name)
	{
		return GameObject.Find(name).transform.localPosition.y;
	}

	/// <summary>The heights of the rows that GameScript built, lowest first.</summary>
	static float[] Rows()
	{
		return Object.FindObjectsOfType<Wall>().Where(wall => wall.gameObject.name != "Wall")
			.Select(wall => (float)System.Math.Round(wall.transform.localPosition.y, 2)).Distinct().OrderBy(y => y).ToArray();
	}

	[Fact]
	public void AJumpThroughAGapScoresAndMovesTheLowestRowToTheTop()
	{
		OpenJump();
		Assert.Equal(new[] { -1.8f, 0.6f, 3.0f, 5.4f, 7.8f, 10.2f }, Rows());
		string jump = GameTests.Run("wait 0.4", "tap", "wait 0.7");
		Assert.DoesNotContain("GameOver", jump);
		Assert.Equal(1, Score("Score"));
		Assert.Equal(new[] { 0.6f, 3.0f, 5.4f, 7.8f, 10.2f, 12.6f }, Rows());
		// The floor comes up to where the lowest row was.
		Assert.Equal(-1.8f, Y("Wall"), 3);
	}

	[Fact]
	public void AWallTouchedInAJumpEndsTheGameWhileTheFloorLiftsTheBall()
	{
		OpenJump();
		string fall = GameTests.Run("wait 2.4");
		float low = Y("Ball");
		string bounce = GameTests.Run("wait 1.5");
		Assert.DoesNotContain("play sfx1", fall);
		Assert.Contains("play sfx1", bounce);
		Assert.True(Y("Ball") > low);

		OpenJump();
		string jump = GameTests.Run("wait 1.4", "tap", "wait 1");
		Assert.Contains("GameOver", jump);
		Assert.DoesNotContain("play sfx1", jump);
		Assert.Equal(0, Score("Score"));
		Assert.NotNull(GameObject.Find("GameOver"));
	}

	[Fact]
	public void GameOverKeepsTheBestScoreAndCountsTheInterstitialDown()
	{
		OpenJump();
		GameTests.Run("wait 0.4", "tap", "wait 12");
		Assert.Equal(1, Score("GameOverScore"));
		Assert.Equal(1, Score("BestScore"));
		// Three to six game overs before an interstitial; this was the first.
		int count = PlayerPrefs.GetInt("Ad Count", 9);
		Assert.InRange(count, 2, 5);

		// No interstitial ever loads; the count goes on down.
		GameTests.Run("click Retry", "wait 12");
		Assert.Equal(0, Score("GameOverScore"));
		Assert.Equal(1, Score("BestScore"));
		Assert.Equal(count - 1, PlayerPrefs.GetInt("Ad Count", 9));
		Assert.Equal(1, PlayerPrefs.GetInt("Best Score", 0));
	}

	[Fact]
	public void RetryPutsTheScoreTheRowsAndTheCameraBack()
	{
		OpenJump();
		GameTests.Run("wait 0.4", "tap", "wait 12");
		Assert.NotEqual(0.0f, Camera.main.transform.localPosition.y);

		GameTests.Run("click Retry");
		Assert.Equal(0, Score("Score"));
		Assert.Null(GameObject.Find("GameOver"));
		Assert.Equal(new[] { -1.8f, 0.6f, 3.0f, 5.4f, 7.8f, 10.2f }, Rows());
		Assert.Equal(0.0f, Camera.main.transform.localPosition.y);
		Assert.Equal(-4.2f, Y("Wall"), 3);
		// It ran off to the right, so it starts again leftwards.
		GameTests.Run("wait 0.5");
		Assert.True(GameObject.Find("Ball").transform.localPosition.x < 0.0f);
	}
}
