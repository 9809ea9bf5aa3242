using Xunit;

public class StartTests
{
	// The preloader shows its splash, then the main menu loads after 3.3 s on the desktop.
	[Fact]
	public void PreloaderShowsSplashThenLoadsMainMenu()
	{
		string output = Play.Run("wait 1\nshow\nwait 2.2\nshow\nwait 0.3\nshow\n");
		string[] screens = output.Split("--- screen");
		Assert.Contains("(level 0 Preloader)", screens[1]);
		Assert.Contains("guitexture logo1", screens[1]);
		Assert.Contains("(level 0 Preloader)", screens[2]);
		Assert.Contains("(level 1 MainMenu)", screens[3]);
		Assert.Contains("Game progress:", screens[3]);
	}

	// The quit button on the main screen quits the desktop game after 0.2 s.
	[Fact]
	public void QuitButtonQuitsTheDesktopGameAfterAFifthOfASecond()
	{
		string output = Play.Run("wait 4\nclick 390 600\nwait 0.5\nclick 30 570\nwait 0.1\nshow\nwait 0.2\nshow\n");
		Assert.Contains("[quit]", output);
		Assert.True(output.IndexOf("--- screen") < output.IndexOf("[quit]"));
		Assert.Equal(2, output.Split("--- screen").Length);
	}
}
