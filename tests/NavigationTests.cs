/*
 * Checks scene changes, the back key and start-up state through the Game host, reading the active
 * build index and the alpha of Navigation's loading panel. Tests advance time with waits, set
 * static flags such as GlobalData's to put the game in a given state, and call Game.Start to see
 * what persists in PlayerPrefs.
 */
using com.ralvetro.services.PushNotificationService;
using UnityApp.HouseAd;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class NavigationTests
{
	static int Scene()
	{
		return SceneManager.GetActiveScene().buildIndex;
	}

	static float Fade()
	{
		return Navigation.Instance.loadingPanel.color.a;
	}

	[Fact]
	public void SceneButtonsFadeOutLoadOnceAndFadeBackIn()
	{
		using (Game game = new Game())
		{
			game.Do("tap closeUpdate", "wait 1", "tap storeButton");
			// Right after the tap the panel is fading out; half a second later scene 4 is active,
			// and then the alpha falls as the panel fades back in.
			Assert.True(Fade() > 0.4f);
			game.Do("wait 0.5");
			Assert.Equal(4, Scene());
			float fade = Fade();
			game.Do("wait 1");
			Assert.True(Fade() < fade);
			game.Do("tap back", "wait 2");
			Assert.Equal(0, Scene());
			Navigation first = Navigation.Instance;
			first.ReturnToMenu();
			// ReturnToMenu has already started a fade, so 0.3 s later Navigation is the same
			// instance; at 0.9 s scene 0 has been reloaded with a new instance, not the stat scene
			// the tap asked for.
			game.Do("tap statButton", "wait 0.3");
			Assert.Same(first, Navigation.Instance);
			game.Do("wait 0.6");
			Assert.Equal(0, Scene());
			Assert.NotSame(first, Navigation.Instance);
		}
	}

	[Fact]
	public void BackKeyClosesTheTopmostThingFirstThenAsksToQuit()
	{
		using (Game game = new Game())
		{
			PushNotification.isNotificationPopUpOpen = true;
			// Each Escape closes only the topmost open thing: first the push pop-up, then the
			// what's-new panel, and after that it asks whether to quit.
			Assert.Contains("[push] notification closed", game.Do("key Escape"));
			Assert.True(NewUpdateInfo.isOpen);
			game.Do("key Escape", "wait 1");
			Assert.False(NewUpdateInfo.isOpen);
			Assert.Contains("Main/popUp/message: QUIT THE GAME?", game.Do("key Escape", "tap settingsButton", "tap fbButton", "look"));
			FeaturedAdUi.open = true;
			GlobalData.isInGamePlay = true;
			// With the house ad and gameplay flagged on, successive Escapes close the bar, then
			// the ad, then the pop-up without pausing, then show settings over pause, and then
			// pause alone.
			game.Do("key Escape");
			Assert.False(FBActionHandler.isFbOpen);
			Assert.Contains("[house ad] closed", game.Do("key Escape"));
			Assert.True(GlobalData.isInPopUp);
			game.Do("key Escape");
			Assert.False(GlobalData.isInPopUp);
			Assert.False(GlobalData.isInPause);
			Assert.Contains("open: settingPanel, pausePanel", game.Do("key Escape", "look"));
			Assert.Contains("open: pausePanel\n", game.Do("key Escape", "look"));
			// During the tutorial Escape ends gameplay and makes the ball untappable, and a second
			// later the pause panel is gone.
			GlobalData.isInTutorial = true;
			game.Do("key Escape");
			Assert.False(GlobalData.isInGamePlay);
			Assert.False(Ball.Instance.isAvailableToTap);
			GlobalData.isInTutorial = false;
			Assert.DoesNotContain("pausePanel", game.Do("wait 1", "look"));
			game.Do("tap statButton", "wait 1", "key Escape", "wait 1");
			Assert.Equal(0, Scene());
			Assert.Contains("[quit]", game.Do("key Escape", "tap yesButton"));
		}
	}

	[Fact]
	public void GoingToTheBackgroundPausesOnlyAGameInPlay()
	{
		using (Game game = new Game())
		{
			// Outside gameplay a background pause does nothing; in gameplay it opens the pause
			// panel.
			Navigation.Instance.gameObject.SendMessage("OnApplicationPause", true);
			Assert.False(GlobalData.isInPause);
			GlobalData.isInGamePlay = true;
			Navigation.Instance.gameObject.SendMessage("OnApplicationPause", true);
			Assert.Contains("GAMEPLAY/pausePanel/paused: PAUSED", game.Do("look"));
		}
	}

	[Fact]
	public void WhatsNewShowsOncePerVersionAndClosingBringsTheFacebookButtonBack()
	{
		using (Game game = new Game())
		{
			Assert.False(game.Find("fbButton").activeSelf);
			Assert.Contains("open: UpdateInfo", game.Do("look"));
			game.Do("tap closeUpdate");
			Assert.Equal(Vector3.zero, game.Find("UpdatePanel").transform.localScale);
			Assert.False(game.Find("UpdateInfo").activeSelf);
			Assert.True(game.Find("fbButton").activeSelf);
			// A restart on the same version skips the panel, and a new version shows it again.
			game.Start();
			Assert.DoesNotContain("UpdateInfo", game.Do("look"));
			Application.version = "1.1";
			game.Start();
			Application.version = "1.0";
			Assert.True(NewUpdateInfo.isOpen);
		}
	}

	[Theory]
	[InlineData("Spanish", "TOCA PARA JUGAR")]
	[InlineData("Unknown", "TAP TO PLAY")]
	public void TheFirstStartTakesTheDeviceLanguageAndLaterStartsTheSavedOne(string language, string text)
	{
		using (Game game = new Game("SYSTEM_LANGUAGE=" + language))
		{
			Assert.Equal(text, game.Text("tap_to_play"));
			game.Set("SYSTEM_LANGUAGE=French");
			// The saved language wins over a later device language; an unknown device language
			// starts in English.
			game.Start();
			Assert.Equal(text, game.Text("tap_to_play"));
		}
	}

	[Fact]
	public void TappingALanguageLoadsItsTextsAndMarksItsButton()
	{
		using (Game game = new Game())
		{
			game.Do("tap closeUpdate", "tap languageButton", "wait 1");
			foreach (string pair in new[] { "French LANGUE", "English LANGUAGE", "Spanish IDIOMA" })
			{
				string[] p = pair.Split(' ');
				string page = game.Do("tap " + p[0], "look");
				Assert.Contains("LANGUAGE/language: " + p[1], page);
				Assert.Contains(p[0] + "/BG: [selected]", page);
				// Exactly one language button is marked, and the 22 parts of the split mean 21
				// buttons with a BG line.
				Assert.Equal(2, page.Split("[selected]").Length);
				Assert.Equal(22, page.Split("/BG: [").Length);
			}
			Assert.Contains("GAMEPLAY/tap_to_play: TOCA PARA JUGAR", game.Do("tap back", "wait 1", "look"));
		}
	}

	[Fact]
	public void EveryOfferedLanguageLoadsWithTheKeysOfEnglish()
	{
		using (Game game = new Game())
		{
			string[] lines = ((TextAsset)Resources.Load("Languages/English")).text.Split('\n', System.StringSplitOptions.RemoveEmptyEntries);
			foreach (string language in System.Enum.GetNames(typeof(Localize.Languages)))
			{
				Localize.Instance.ChangeLanguage(language);
				// Every key in the English file must give a non-empty text in each language of the
				// enum.
				Assert.All(lines, line => Assert.NotEmpty(Localize.Instance.GetTextValue(line.Split(',')[0])));
				Assert.Contains("100", Localize.Instance.GetTextValue("just_managed_a_score"));
				Assert.Equal(Localize.Instance.GetTextValue("exit"), Localize.Instance.GetTextWithVariableKey("exit"));
			}
		}
	}
}
