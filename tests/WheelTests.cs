/*
 * Drives the fortune wheel game through text commands and checks its ruby balance, output log and
 * scene objects. Wheel builds a game, credits rubies and opens the wheel page. Spin taps a button
 * and polls in 0.2-second waits until a win is logged, then checks the lit segment, the final
 * angle, the sounds, the result panel and the payout. NotEnough checks the log of a refused tap.
 * The tests chain these helpers, and one measures the menu icon's turn frame by frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class WheelTests
{
	static int Vc => IStore.GetBalance("vc");

	static Game Wheel(int rubies, params string[] settings)
	{
		Game game = new Game(settings);
		IStore.Give("vc", rubies);
		game.Do("tap wheelButton", "wait 1");
		return game;
	}

	/// <summary>
	/// Angle about z in degrees, taken from the quaternion as 2·atan2(z, w), so it lies in (-360,
	/// 360]; callers reduce it modulo 360.
	/// </summary>
	static double Z(Transform t) => 2 * Math.Atan2(t.localRotation.z, t.localRotation.w) * 180 / Math.PI;

	static float X(Game game, string name) => game.Find(name).transform.localPosition.x;

	static int Count(string o, string s) => Regex.Matches(o, Regex.Escape(s)).Count;

	// Taps, follows the spin to its payout, checks the payout.
	static void Spin(Game game, string tap)
	{
		int before = Vc;
		string o = game.Do("tap " + tap, "wait 0.2");
		Assert.Equal(1, Count(o, "Fortune_Wheel_Played"));
		Assert.False(game.Find("resultPanel").activeSelf);
		Assert.Equal(before - 100, Vc);
		var parts = Enumerable.Range(1, 8).Select(i => game.Find("segment" + i).GetComponent<IncentiveWheelPart>()).ToList();
		// Gathers the values of segments whose sprite colour differs from their own colour,
		// meaning they are highlighted.
		var lit = new HashSet<float>();
		Transform w = game.Find("wheel").transform;
		// Updated only while nothing is lit, so it ends as the angle at the poll where a segment
		// first lights.
		double a = 0;
		// At most 24 polls, 4.8 seconds, stopping once "Won" appears in the log.
		for (int s = 0; s < 24 && !o.Contains("Won"); s++)
		{
			o += game.Do("wait 0.2");
			if (lit.Count == 0)
			{
				a = Z(w);
			}
			lit.UnionWith(parts.Where(p => !p.sprite.color.Equals(p.color)).Select(p => p.value));
		}
		int n = int.Parse(Regex.Match(o, @"\[analytics\] Fortune_Wheel_Won (\d+)").Groups[1].Value);
		int k = parts.FindIndex(p => p.value == n);
		Assert.InRange(w.GetComponent<Rigidbody2D>().angularVelocity, -2, 2);
		Assert.Equal(new[] { (float)n }, lit);
		// With eight segments 45 degrees apart, segment k sits under the pointer near angle -45k.
		// Adding 723 keeps the left operand positive for every a and k, so C# % stays
		// non-negative. Example: a = -90 and k = 2 give 723 % 360 = 3, inside the window.
		Assert.InRange((-a - 45 * k + 723) % 360, 0, 51);
		Assert.InRange(Count(o, "[sound] wheelRotationHook"), 40, 80);
		o = game.Do("wait 2");
		Assert.DoesNotContain("Won", o);
		Assert.All(parts, p => Assert.Equal(p.color, p.sprite.color));
		Assert.Equal(1, game.Find("result").transform.localScale.x);
		Assert.True(game.Find("resultPanel").activeSelf);
		Assert.Equal(n.ToString(), game.Text("resultValue"));
		Assert.Equal(before - 100 + n, Vc);
		Assert.Equal(Vc.ToString(), game.Text("balance"));
	}

	static void NotEnough(string o)
	{
		Assert.Contains("[sound] notEnoughRuby", o);
		Assert.Contains("[animation] rubyEffect isTrigger", o);
		Assert.DoesNotContain("Played", o);
	}

	[Fact]
	public void ASpinTakes100AndPaysTheSegmentUnderThePointer()
	{
		using (Game game = Wheel(100))
		{
			Spin(game, "spin");
		}
	}

	[Fact]
	public void AgainClosesTheResultAndSpinsOrSaysNotEnough()
	{
		using (Game game = Wheel(200))
		{
			Spin(game, "spin");
			Spin(game, "again");
			// Leaves exactly 99, one short of a spin.
			IStore.Take("vc", Vc - 99);
			NotEnough(game.Do("tap again", "wait 1"));
			Assert.True(game.Find("resultPanel").activeSelf);
			Assert.Equal(99, Vc);
		}
	}

	[Fact]
	public void WithoutEnoughRubiesOrWhileTurningTheMessageSlidesInAndOut()
	{
		using (Game game = Wheel(99))
		{
			// The message rests off screen at x 600 and slides to 0 while the spin button slides
			// out to 600; both are back within 2 seconds.
			Assert.Equal(600, X(game, "insufficientMessage"));
			NotEnough(game.Do("tap spin", "wait 0.5"));
			Assert.Equal(0, X(game, "insufficientMessage"), 1);
			Assert.Equal(600, X(game, "spin"), 1);
			game.Do("wait 1.5");
			Assert.Equal(600, X(game, "insufficientMessage"), 1);
			Assert.Equal(0, X(game, "spin"), 1);
			Assert.Equal(99, Vc);
		}
		using (Game game = Wheel(300))
		{
			game.Do("tap spin");
			// The second tap comes with no wait, while the wheel still turns, so it is refused and
			// only the first 100 is taken.
			NotEnough(game.Do("tap spin"));
			Assert.Equal(200, Vc);
		}
	}

	[Fact]
	public void ThePagePlacesTheWheelAndOffersAVideoUnder100()
	{
		using (Game game = Wheel(50, "ADS_VIDEO=1"))
		{
			Transform w = game.Find("wheel").transform;
			Assert.Equal("Main Camera", w.parent.name);
			Assert.Equal((0f, 1f, 6f), (w.localPosition.x, w.localPosition.y, w.localPosition.z));
			// Each ad pays 25, taking 50 to 75 and then to 100, after which the button hides.
			for (int v = 75; v <= 100; v += 25)
			{
				Assert.True(game.Find("watchAd").activeSelf);
				string o = game.Do("tap watchAd", "wait 0.5");
				Assert.Equal(v, Vc);
				Assert.Contains("[particles] starParticle", o);
				Assert.Contains("[sound] celebrate", o);
			}
			Assert.False(game.Find("watchAd").activeSelf);
		}
		using (Game game = Wheel(50))
		{
			Assert.False(game.Find("watchAd").activeSelf);
		}
	}

	[Fact]
	public void TheMenuIconTurnsByPushesAndSlowsDown()
	{
		using (Game game = new Game())
		{
			Transform t = game.Find("wheelButton").GetComponent<RotateFortuneWheel>().transform;
			var steps = new List<double>();
			double last = Z(t);
			for (int i = 0; i < 600; i++)
			{
				PlayerLoop.Frame();
				// Signed turn per frame, positive when Z falls, folded into [-180, 180). Example:
				// last 10 and now -10 give 20 % 360 + 540 = 560, then % 360 = 200, minus 180 = 20.
				// Adding 540 before the second % absorbs C#'s negative remainders.
				steps.Add(((last - Z(t)) % 360 + 540) % 360 - 180);
				last = Z(t);
			}
			Assert.Equal(0, steps[0], 3);
			Assert.InRange(steps.Min(), -0.001, 0);
			Assert.InRange(steps.Max(), 19, 25.001);
			int pushes = 0;
			for (int i = 1; i < steps.Count; i++)
			{
				// A push is a moving frame after a still one and must turn 19–25 degrees; every
				// other moving frame must turn less than the one before.
				if (steps[i] > 0.001 && steps[i - 1] <= 0.001)
				{
					pushes++;
					Assert.InRange(steps[i], 19, 25.001);
				}
				else if (steps[i] > 0.001)
				{
					Assert.True(steps[i] < steps[i - 1]);
				}
			}
			Assert.InRange(pushes, 3, 4);
		}
	}
}
