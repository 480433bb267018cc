/*
 * Capture sends Console.Out to a string while an action runs, and the test reads from it the
 * "play" lines that SoundManager prints. The test registers one music clip and five effects, plays
 * them by index, then turns both switches off and checks that a new SoundManager reads the saved
 * switches.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SoundTests
{
	public static string Capture(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try {
			action();
		} finally {
			Console.SetOut(console);
		}
		return output.ToString();
	}

	[Fact]
	public void RegisteredClipsPlayByIndexAndTheSwitchesAreKept()
	{
		Engine.Reset();
		SoundManager sound = Singleton<SoundManager>.Instance;
		string played = Capture(() => {
			sound.AddMusic(new AudioClip("bgm0"));
			for(int i = 0; i < 5; ++i) {
				sound.AddSfx(new AudioClip("sfx" + i));
			}
			sound.PlayMusic(0);
			for(int i = 0; i < 5; ++i) {
				sound.PlaySfx(i);
			}
			sound.PlaySfx(2);
			// Index 5 is past the five registered effects, so nothing is printed for it.
			sound.PlaySfx(5);
			sound.SetEnableSE(false);
			sound.SetEnableBGM(false);
			sound.PlaySfx(0);
		});
		Assert.Equal(new[] { "play bgm0 (volume 0.5)", "play sfx0 (volume 1)", "play sfx1 (volume 1)", "play sfx2 (volume 1)",
			"play sfx3 (volume 1)", "play sfx4 (volume 1)", "play sfx2 (volume 1)", "play sfx0 (volume 0)" },
			played.Split('\n', StringSplitOptions.RemoveEmptyEntries));
		// The sixth effect went back to the first of the five sources.
		Assert.Equal("sfx2", sound.GetComponent<AudioSource>().clip.name);
		Assert.Same(sound, Singleton<SoundManager>.Instance);

		Assert.Equal(0, PlayerPrefs.GetInt("SE", 1));
		Assert.Equal(0, PlayerPrefs.GetInt("BGM", 1));
		// The new instance reads the SE and BGM values of 0 saved above, so both clips play at
		// volume 0.
		SoundManager fresh = new GameObject().AddComponent<SoundManager>();
		fresh.AddSfx(new AudioClip("sfx0"));
		fresh.AddMusic(new AudioClip("bgm0"));
		Assert.Equal("play sfx0 (volume 0)\nplay bgm0 (volume 0)\n", Capture(() => { fresh.PlaySfx(0); fresh.PlayMusic(0); }));
	}
}
