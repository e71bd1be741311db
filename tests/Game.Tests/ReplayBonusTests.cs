using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

public class ReplayBonusTests
{
	[Fact]
	public void SecondTitleLoadPaysTheFirstBonusAndAnotherLoadThatDayPaysNothing()
	{
		GameRun run = new GameRun();
		run.Play("wait 3");
		string output = run.Play("wait 3; show; click CloseButton; wait 2; click SettingsButton; wait 2; click CloseButtonSettings; wait 3; show");
		Assert.Contains("popup: BonusPopup", output);
		Assert.Contains(" 100 ", GameRun.Shown(output, "Bonus1Text"));
		Assert.Contains(" 200 ", GameRun.Shown(output, "Bonus2Text"));
		Assert.Single(Regex.Matches(output, "load popup BonusPopup"));
		Assert.Equal("TitleScreen", GameRun.Shown(output, "interface"));
		Assert.Equal("none", GameRun.Shown(output, "popup"));
		Assert.Contains("Coins\t100\n", run.Saves());
	}

	[Fact]
	public void ASaveFromYesterdayPaysTheNextDaysBonus()
	{
		GameRun run = new GameRun().Saved("s sysString " + DateTime.Now.AddDays(-1).ToBinary(), "i consecutiveDays 0", "i FirstRun 0");
		string output = run.Play("wait 3; show");
		Assert.Contains("popup: BonusPopup", output);
		Assert.Contains(" 200 ", GameRun.Shown(output, "Bonus1Text"));
		Assert.Contains(" 300 ", GameRun.Shown(output, "Bonus2Text"));
		Assert.Contains("Coins\t200\n", run.Saves());
	}

	[Fact]
	public void GameOverInFrenchShowsItsValuesAndMainMenuReturnsToTheTitle()
	{
		string output = new GameRun().Saved("i CurrentLanguage 1", "i showTutorial 0", "f MaxTime 3")
			.Play("wait 3; click PlayButton; wait 12; show; click MainMenuButton; wait 3; show");
		Assert.DoesNotContain("Exception", output);
		Assert.Contains("interface: GameOver", output);
		Assert.NotNull(GameRun.Shown(output, "DistanceText"));
		Assert.Equal("TitleScreen", GameRun.Shown(output, "interface"));
	}
}
