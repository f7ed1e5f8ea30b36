/*
 * Drives the Facebook features through the Game host: tests start the player, often on a graph
 * from Game.Graph and logged in by Login, then run taps, waits and keys and check the printed
 * output, object states and ruby balances. In that graph the user is id 10 with score 120, and the
 * friends are 11 (score 300), 12 (a player with no score) and 13 (not a player). Setting OFFLINE
 * or FB_LOGIN partway through a test changes the connection or the login answer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FacebookTests
{
	/// <summary>
	/// L prefixes the paths of the friend list's rows, which are numbered by rank; Gift is one gift
	/// request from id 11 to id 10, spliced into the graph's requests.
	/// </summary>
	const string L = "Main/Bar/friendList/List/Row", Gift = "{ \"id\": \"501\", \"from\": \"11\", \"to\": \"10\", \"message\": \"A gift\", \"object\": { \"id\": \"777\", \"type\": \"gift\" } }";
	static FBActionHandler F { get { return FBActionHandler.Instance; } }

	/// <summary>
	/// Closes the what's-new panel, opens the bar and logs in.
	/// </summary>
	static Game Login(params string[] settings)
	{
		Game game = new Game(settings);
		game.Do("tap closeUpdate", "tap fbButton", "tap connect");
		return game;
	}


	static void Oops(Game game)
	{
		Assert.True(game.Find("popUp").activeSelf);
		Assert.Equal("OOPS!", game.Text("title"));
		Assert.Equal("There was a problem connecting to the network! Try again.", game.Text("message"));
	}

	[Fact]
	public void LoginLoadsTheBoardAndGiftsADeclineOrLogoutShowsConnect()
	{
		using (Game game = new Game(Game.Graph(Gift)))
		{
			string o = game.Do("tap fbButton", "tap connect", "look");
			Assert.Contains("login accepted by Ann", o);
			Assert.Contains("[analytics] Facebook_Logged_In", o);
			Assert.False(game.Find("connect").activeSelf);
			Assert.Contains(L + "1/userName: Bob", o);
			Assert.True(game.Find("giftPanel").activeSelf);
			FB.LogOut();
			game.Set("FB_LOGIN=cancel");
			// With FB_LOGIN=cancel, the gift button and a direct FBLogin both print only a
			// decline, and the friend list stays empty.
			o = game.Do("tap acceptGift") + game.Call(F.FBLogin) + game.Do("look");
			Assert.Contains("login declined", o);
			Assert.True(game.Find("connect").activeSelf);
			Assert.DoesNotContain(L, o);
			game.Set("FB_LOGIN=accept");
			Assert.Contains(L + "2/userName: YOU", game.Do("tap connect", "look"));
			o = game.Do("tap logoutButton", "look");
			Assert.Contains("[facebook] logged out", o);
			Assert.True(game.Find("connect").activeSelf);
			Assert.DoesNotContain(L, o);
		}
	}

	[Fact]
	public void TheBarSlidesInWithRankedRowsAndRelabelsOnALanguageChange()
	{
		using (Game game = Login(Game.Graph()))
		{
			Func<float> x = () => game.Find("friendList").GetComponent<RectTransform>().anchoredPosition.x;
			string o = game.Do("wait 1", "look");
			Assert.True(FBActionHandler.isFbOpen);
			Assert.Equal(-100, x());
			// Rows follow score: id 11 with 300 is first, the user with 120 is second and labelled
			// YOU, and id 12 with no score is third with a blank score text; id 13 is not a player
			// and gets no row.
			foreach (string row in new[] { "1/userName: Bob", "1/scoreText: SCORE    300", "2/userName: YOU", "2/scoreText: SCORE    120", "3/userName: Cid", "3/scoreText: \n", "3/userPic: [picture of Cid]", "2/userPic: [picture of Ann]" })
			{
				Assert.Contains(L + row, o);
			}
			// The user's own row lists no gift or challenge buttons, so the list goes from Row1 to
			// the invite and logout buttons and then to Row3.
			Assert.Contains("Row1/sendGiftButton, Row1/challengeButton, inviteButton, logoutButton, Row3/sendGiftButton, Row3/challengeButton", o);
			game.Do("key Escape", "wait 1");
			Assert.False(FBActionHandler.isFbOpen);
			Assert.Equal(700, x());
			// Two taps a second apart open and then close the bar, leaving it at x 700 again.
			game.Do("tap fbButton", "wait 1", "tap fbButton", "wait 1");
			Assert.Equal(700, x());
			o = game.Do("tap languageButton", "wait 2", "tap Spanish", "look");
			Assert.Contains(L + "2/userName: TÚ", o);
			Assert.Contains(L + "1/scoreText: PUNTUACIÓN    300", o);
			Assert.Contains(L + "3/scoreText: \n", o);
		}
	}

	[Fact]
	public void AGiftCosts25RubiesOnceSentAndNeeds25()
	{
		using (Game game = Login(Game.Graph()))
		{
			// 24 rubies are one short of the 25 a gift costs, so no Facebook request is made.
			IStore.Give("vc", 24);
			string o = game.Do("tap Row1/sendGiftButton");
			Assert.Contains("[sound] notEnoughRuby", o);
			Assert.Contains("[animation] rubyInfoMenu isTrigger", o);
			Assert.DoesNotContain("[facebook]", o);
			IStore.Give("vc", 26);
			game.Set("OFFLINE=1");
			// Offline the gift fails and the balance stays at 50, so rubies are taken only once a
			// request is sent; the online gift then brings the balance to 25.
			game.Do("tap Row1/sendGiftButton");
			Oops(game);
			Assert.Equal(50, IStore.GetBalance("vc"));
			game.Set("OFFLINE=0");
			o = game.Do("tap okButton", "tap Row3/sendGiftButton");
			Assert.Contains("request \"SEND GIFT\" sent to Cid\n", o);
			Assert.Contains("[analytics] Facebook_Gift_Given", o);
			Assert.Equal(25, IStore.GetBalance("vc"));
		}
	}

	[Fact]
	public void GiftsReceivedAreDeletedShownAndGive25()
	{
		using (Game game = Login(Game.Graph(Gift + ", { \"id\": \"502\", \"from\": \"12\", \"to\": \"10\", \"message\": \"Hi\" }")))
		{
			Assert.True(game.Find("giftPanel").activeSelf);
			Assert.Equal("Bob", game.Text("fromName"));
			Assert.Equal("picture of Bob", game.Find("fromPic").GetComponent<Image>().sprite.name);
			int left = -1;
			// Both requests, the gift and the plain message from id 12, are deleted at login, so
			// the graph has none left.
			FB.API("/me/apprequests", HttpMethod.GET, r => left = ((List<object>)r.ResultDictionary["data"]).Count);
			Assert.Equal(0, left);
			game.Do("tap acceptGift");
			Assert.False(game.Find("giftPanel").activeSelf);
			Assert.Equal(25, IStore.GetBalance("vc"));
		}
	}

	[Fact]
	public void ChallengesAndInvitesGoToTheRightFriends()
	{
		using (Game game = Login(Game.Graph()))
		{
			PlayerPrefs.SetInt("key_hs", 450);
			string o = game.Do("tap Row1/challengeButton", "tap challengeAll", "tap inviteButton", "tap inviteAll");
			Assert.Contains("\"CHALLENGE 450\" sent to Bob\n[analytics] Facebook_Challenged", o);
			Assert.Contains("\"CHALLENGE 0\" sent to Bob, Cid\n[analytics] Facebook_Challenged", o);
			// The invite button reaches id 13, the friend who is not a player, while inviteAll and
			// InviteAppUsers reach the player friends 11 and 12.
			Assert.Contains("get\" sent to Dee\n[analytics] Facebook_Invited", o);
			Assert.Contains("get\" sent to Bob, Cid\n[analytics] Facebook_Invited", o);
			Assert.Contains("get\" sent to Bob, Cid", game.Call(F.InviteAppUsers));
		}
	}

	[Fact]
	public void SharesTheHighScoreOrAGivenOne()
	{
		using (Game game = new Game())
		{
			PlayerPrefs.SetInt("key_hs", 450);
			// Sharing needs no login: the button posts the saved high score of 450, and
			// ShareScoreOnFB posts its argument.
			string o = game.Do("tap closeUpdate", "tap shareButton") + game.Call(() => F.ShareScoreOnFB(77));
			Assert.Contains("posted: #NewHighScore Just managed a score of 450!", o);
			Assert.Contains("posted: #NewHighScore Just managed a score of 77!", o);
			Assert.Contains("[analytics] Facebook_Score_Shared", o);
			game.Set("OFFLINE=1");
			game.Do("tap shareButton");
			Oops(game);
		}
	}

	[Fact]
	public void AScoreIsPostedLoggedInAndNotZeroAskingForPublishActionsFirst()
	{
		using (Game game = Login(Game.Graph()))
		{
			Assert.Contains("[facebook] score 500 posted", game.Call(() => F.SendScore(500)));
			Assert.Equal("", game.Call(() => F.SendScore(0)));
			game.Do("tap logoutButton");
			Assert.Equal("", game.Call(() => F.SendScore(600)));
			game.Do("tap connect");
			// With the permissions cleared, SendScore logs in again before it posts, so the login
			// line comes before the score line.
			AccessToken.CurrentAccessToken.Permissions.Clear();
			Assert.Equal("[facebook] login accepted by Ann\n[facebook] score 700 posted\n", game.Call(() => F.SendScore(700)));
		}
	}

	[Fact]
	public void LikeOpensTheAppPageWhenTheAppIsInstalled()
	{
		// Only the exact package name counts: a package whose name merely begins with it opens the
		// web page instead of the app.
		using (Game game = new Game("ANDROID_PACKAGES=com.example,com.facebook.katana"))
		{
			Assert.Contains("[url] fb://page/", game.Do("tap likeButton"));
		}
		using (Game game = new Game("ANDROID_PACKAGES=com.facebook.katana.lite"))
		{
			Assert.Contains("[url] https://www.facebook.com/examplestudio", game.Do("tap likeButton"));
		}
	}

	[Fact]
	public void TheBarButtonChecksTheConnection()
	{
		using (Game game = new Game())
		{
			game.Do("tap closeUpdate", "tap fbButton");
			// Online the bar button opens no pop-up; offline it shows the network error.
			Assert.False(game.Find("popUp").activeSelf);
		}
		using (Game game = new Game("OFFLINE=1"))
		{
			game.Do("tap closeUpdate", "tap fbButton");
			Oops(game);
		}
	}
}
