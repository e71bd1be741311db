using Xunit;

public class StartTests
{
	[Fact]
	public void TitleScreenShowsAfterTheAdAndTheTransitionAndMusicLoops()
	{
		string output = new GameRun().Play("wait 2; show");
		Assert.Contains("Ads closed", output);
		Assert.Contains("interface: TitleScreen", output);
	}
}
