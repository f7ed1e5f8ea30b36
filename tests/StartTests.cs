/*
 * Checks a restart after rubies are given: the store is initialized, the menu text is in English,
 * and both balance labels show 40.
 */
using Soomla.Store;
using Xunit;

public class StartTests
{
	[Fact]
	public void TheStartShowsTheMenuInEnglishWithTheStoreReadyAndTheBalance()
	{
		using (Game game = new Game())
		{
			IStore.Give("vc", 40);
			game.Start();
			string screen = game.Do("look");
			Assert.True(SoomlaStore.Initialized);
			Assert.Contains("GAMEPLAY/tap_to_play: TAP TO PLAY", screen);
			Assert.Contains("Main/rubyInfoMenu/UIRubyBalance: 40", screen);
			Assert.Contains("Main/MenuRubyBalance: 40", screen);
		}
	}
}
