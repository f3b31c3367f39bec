using Xunit;

// The start: scene 0's objects, the logo, then the title with its buttons.
public class StartTests
{
	[Fact]
	public void LogoEndsInTheTitleWhoseOptionPopupOpens()
	{
		using (GameSession game = new GameSession())
		{
			Assert.Contains("logoButton", game.WaitFor("logoButton"));
			string title = game.WaitFor("gameStartButton");
			Assert.Contains("label=\"Ver.", title);
			Assert.Contains("changeMachineButton button", title);
			game.Send("wait 2");
			game.Send("tap optionButton");
			Assert.Contains("okButton button", game.WaitFor("okButton"));
		}
	}
}
