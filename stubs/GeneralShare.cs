// Stand-in for the Android share sheet helper: there is no Android here, so it prints what would be shared.
using System;

public static class GeneralShare
{
	public static void ShareAndroidImageWithText(string imagePath, string title, string text, string chooserTitle)
	{
		Console.WriteLine($"share \"{title}\": {text} ({imagePath})");
	}
}
