/*
 * Checks the store, ruby balances and offers through the Game host, SoomlaStore's paid answer and
 * direct calls to IncentiveService. Check marks the game as over and asks for an offer the given
 * number of times, so offers depend on counts of game-overs, while IStore.Give and Take change
 * balances directly.
 */
using System;
using System.IO;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreTests
{
	static bool On(Game game, string n) => game.Find(n).activeInHierarchy;


	/// <summary>
	/// The answer pop-up is shown and the progress bar is gone; only the start of the message is
	/// matched.
	/// </summary>
	static void Pop(Game game, string title, string message)
	{
		Assert.True(On(game, "popUp"));
		Assert.False(On(game, "progressBar"));
		Assert.Equal(title, game.Text("title"));
		Assert.StartsWith(message, game.Text("message"));
	}

	static void Check(int times)
	{
		GlobalData.isInGameOver = true;
		for (int i = 0; i < times; i++)
		{
			IncentiveService.Instance.CheckToShowOffer();
		}
	}

	[Fact]
	public void TheStoreStartsOnceGivesChar1OnceAndSetsUpAds()
	{
		using (Game game = new Game())
		{
			Assert.Equal(1, IStore.GetBalance("char1"));
			// Across a restart and a store visit only one [ads] line is printed, the split giving
			// two parts, and char1 is not given again.
			string o = game.Call(() => { game.Start(); game.Do("tap storeButton", "wait 1", "tap back", "wait 1"); });
			Assert.Contains("[ads] on", o);
			Assert.Equal(2, o.Split("[ads]").Length);
			Assert.Equal(1, IStore.GetBalance("char1"));
			IStore.Give(".removead", 1);
			Assert.Contains("[ads] off", game.Call(game.Start));
		}
	}

	[Fact]
	public void BuyingShowsTheBarThenThePopUpForTheAnswer()
	{
		using (Game game = new Game())
		{
			game.Do("tap storeButton", "wait 1");
			bool bar = false;
			StoreEvents.OnItemPurchaseStarted += p => bar = On(game, "progressBar");
			game.Do("tap buyRemoveAd");
			Assert.True(bar);
			// Before AnswerPaid(true), the purchase ends in the failure pop-up.
			Pop(game, "OOPS!", "There was a problem during purchase");
			SoomlaStore.AnswerPaid(true);
			Assert.Contains("[ads] removed", game.Do("tap buyRemoveAd"));
			Pop(game, "CONGRATULATION!", "Removed all ADS");
			GameObject loaded = new GameObject("loaded");
			loaded.AddComponent<IStoreEvents>();
			loaded = UnityEngine.Object.Instantiate(loaded);
			game.Do("wait 0.1");
			UnityEngine.Object.Destroy(loaded);
			// Although another IStoreEvents object is created and a clone of it destroyed, the
			// purchase gives exactly one Ruby_Purchased line and 1000 rubies.
			Assert.Equal(2, game.Do("wait 0.1", "tap buy1000Rubies").Split("[analytics] Ruby_Purchased").Length);
			Pop(game, "CONGRATULATION!", "Successfully Purchased");
			Assert.Equal(1000, IStore.GetBalance("vc"));
			StoreEvents.OnUnexpectedStoreError(1);
			Pop(game, "OOPS!", "There was a problem during purchase");
		}
	}

	[Fact]
	public void RestoreShowsTheBarThenThePopUpAndChecksTheAds()
	{
		using (Game game = new Game())
		{
			for (int paid = 0; paid < 2; paid++)
			{
				game.Do("tap storeButton", "wait 1");
				IStore.Give(".removead", 1);
				SoomlaStore.AnswerPaid(paid == 1);
				bool bar = false;
				StoreEvents.OnRestoreTransactionsFinished += p => bar = On(game, "progressBar");
				Assert.Contains("[ads] removed", game.Do("tap restore"));
				Assert.True(bar);
				game.Do("tap restore");
				// A second restore adds no second Started handler.
				Assert.Single(StoreEvents.OnRestoreTransactionsStarted.GetInvocationList());
				// The first pass answers unpaid and the second paid; each ends in its own pop-up
				// and is followed by a restart.
				Pop(game, paid == 0 ? "OOPS!" : "CONGRATULATION!", paid == 0 ? "There was a problem during restore" : "Restored all items");
				IStore.Take(".removead", 1);
				game.Start();
			}
		}
	}

	[Fact]
	public void EveryBalanceChangeRefreshesThePurchaseBalance()
	{
		using (Game game = new Game())
		{
			IStore.Give("vc", 30);
			Assert.Equal("30", game.Text("rubyBalance"));
			IStore.Take("vc", 10);
			Assert.Equal("20", game.Text("rubyBalance"));
			Assert.Equal("20", game.Text("UIRubyBalance"));
			Assert.Equal("20", game.Text("MenuRubyBalance"));
		}
	}

	[Fact]
	public void TheFirstTimeOfferComesOnceAndTheSixHourlyOneAfterSixHours()
	{
		using (Game game = new Game())
		{
			game.Do("wait 1");
			Assert.NotEmpty(PlayerPrefs.GetString("DAILY_OFFER_TIME"));
			// The first-time offer comes on the third check, not the first two, and pays 80
			// rubies.
			Check(2);
			Assert.False(On(game, "freeOfferButton"));
			Check(1);
			string o = game.Do("tap freeOfferButton");
			Assert.Contains("[particles] starParticle", o);
			Assert.Contains("[sound] celebrate", o);
			Assert.True(On(game, "success80"));
			Assert.Equal("80", game.Text("UIRubyBalance"));
			game.Start();
			game.Do("wait 1");
			// After a restart three checks bring nothing: the first-time offer is used up and the
			// six-hourly one is not yet due.
			Check(3);
			Assert.False(On(game, "freeOfferButton"));
			DateTime t = DateTime.Now.AddHours(-6.1);
			// Moving the saved time 6.1 hours back, in year_month_day_hour_minute_second form,
			// makes the next check offer 25 rubies, taking 80 to 105, and only once.
			PlayerPrefs.SetString("DAILY_OFFER_TIME", $"{t.Year}_{t.Month}_{t.Day}_{t.Hour}_{t.Minute}_{t.Second}");
			Check(1);
			game.Do("tap freeOfferButton");
			Assert.True(On(game, "success"));
			Assert.Equal("105", game.Text("UIRubyBalance"));
			Check(1);
			Assert.False(On(game, "freeOfferButton"));
		}
	}

	[Fact]
	public void TheWatchAdOfferReplacesTheOthers()
	{
		using (Game game = new Game("ADS_VIDEO=1"))
		{
			game.Do("wait 1");
			// With a video ready, three checks show the watch-ad button instead, and it pays 25;
			// without a video, three more checks show no free offer.
			Check(3);
			Assert.True(On(game, "watchAdButton"));
			Assert.False(On(game, "freeOfferButton"));
			Assert.Contains("[sound] celebrate", game.Do("tap watchAdButton"));
			Assert.True(On(game, "success"));
			Assert.Equal("25", game.Text("UIRubyBalance"));
			game.Set("ADS_VIDEO=0");
			Check(3);
			Assert.False(On(game, "freeOfferButton"));
		}
	}

	[Fact]
	public void A100RubyUnlockGivesALockedCharacterTillAllAreOwned()
	{
		using (Game game = new Game())
		{
			IStore.Give("vc", 99);
			game.Start();
			// 99 rubies are one short of the 100 the unlock costs; at 100 it is offered, spends
			// all of them and gives one of char2 to char4.
			Assert.False(On(game, "characterOfferButton"));
			IStore.Give("vc", 1);
			game.Start();
			string o = game.Do("tap characterOfferButton");
			Assert.Contains("[sound] celebrate", o);
			Assert.Contains("[particles] starParticleForCharacter", o);
			Assert.Equal(0, IStore.GetBalance("vc"));
			Assert.True(On(game, "characterUnlocked"));
			string c = game.Find("itemImage").GetComponent<Image>().sprite.name;
			Assert.Contains(c, "char2 char3 char4");
			Assert.True(IStore.IsPurchased(c));
			Assert.False(On(game, "characterOfferButton"));
			foreach (string n in new[] { "char2", "char3", "char4" })
			{
				IStore.Give(n, 1);
			}
			IStore.Give("vc", 500);
			game.Start();
			// With every character owned no unlock is offered, even at 500 rubies.
			Assert.False(On(game, "characterOfferButton"));
		}
	}
}
