/*
 * Checks the logo scene through Harness, which starts a scene, runs scripted commands and gathers
 * the log. One test checks where the clip ends and what a tap saves. The other checks that a
 * purchase callback is logged once after repeated loads.
 */
using UnityEngine;
using Xunit;

// J1: the logo scene.
public class LogoTests
{
	[Fact]
	public void LogoClipEndsInWarningSignAndATapGoesToTheMenuOnce()
	{
		Harness.Begin("logo");
		Assert.Contains("billing set up", Harness.Output);
		Assert.Contains("scene: warningSign", Harness.Run("wait 5"));
		// Begin starts the logo scene again, so the tap lands before the wait can move the game on
		// to warningSign.
		Harness.Begin("logo");
		Assert.Contains("scene: Menu", Harness.Run("tap logoButton"));
		Assert.Equal(1, PlayerPrefs.GetInt("2fast4ourlogo"));
	}

	[Fact]
	public void PluginDelegatesAreRegisteredOnce()
	{
		Harness.Begin("logo");
		// Two extra loads would log a duplicate purchaseSuccess line for the one callback below if
		// each load added its delegates again.
		Harness.Run("load logo", "load logo");
		// Output keeps growing for the whole test, so only the text after this offset is counted.
		int before = Harness.Output.Length;
		IABAndroidManager.purchaseSucceeded("unknown product");
		Harness.Run("frames 1");
		Assert.Equal(1, CountOf(Harness.Output.Substring(before), "purchaseSuccess:"));
	}

	static int CountOf(string s, string part)
	{
		int n = 0;
		// Each search restarts one character after the last match, so overlapping matches all
		// count: "aaa" holds "aa" twice.
		for (int i = s.IndexOf(part); i >= 0; i = s.IndexOf(part, i + 1)) n++;
		return n;
	}
}
