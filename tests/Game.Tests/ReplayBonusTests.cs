/*
 * Plays the game through GameRun twice, where the first Play call is the first title load. The
 * second call expects the bonus popup to load exactly once with 100 and 200 shown, to end back on
 * the title screen with no popup, and to save 100 coins.
 */
using System.Text.RegularExpressions;
using Xunit;

public class ReplayBonusTests
{
	[Fact]
	public void SecondTitleLoadPaysTheFirstBonusAndAnotherLoadThatDayPaysNothing()
	{
		GameRun run = new GameRun();
		// The first Play call only waits on the title, so this load does not show the popup the
		// second call checks for.
		run.Play("wait 3");
		string output = run.Play("wait 3; show; click CloseButton; wait 2; click SettingsButton; wait 2; click CloseButtonSettings; wait 3; show");
		Assert.Contains("popup: BonusPopup", output);
		Assert.Contains(" 100 ", GameRun.Shown(output, "Bonus1Text"));
		Assert.Contains(" 200 ", GameRun.Shown(output, "Bonus2Text"));
		// Reopening the title through the settings screen must not load the popup a second time on
		// the same day.
		Assert.Single(Regex.Matches(output, "load popup BonusPopup"));
		Assert.Equal("TitleScreen", GameRun.Shown(output, "interface"));
		Assert.Equal("none", GameRun.Shown(output, "popup"));
		Assert.Contains("Coins\t100\n", run.Saves());
	}
}
