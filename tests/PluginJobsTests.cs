/*
 * Checks each plugin job by booting a game process, from no save or a level-2 save, and driving it
 * with text commands. It then searches the printed output for plugin lines such as "[plugin:ads]",
 * "[plugin:events]" and "[plugin:vibrator]". Send, TapWhen, BreakThenMiss and Screen each return
 * the text printed during their step, so tests join those strings to assert over a whole sequence.
 * Every process sits in a using block, so it is disposed when its test ends.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The jobs that run through the Android plugin stand-in: rewarded videos, interstitials, the
/// banner, remove-ads billing, app events and vibration, each through the start on its own save.
/// </summary>
public class PluginJobsTests
{
	static int Count(string output, string line)
	{
		// The line is escaped because plugin lines contain square brackets, which a raw pattern
		// would read as a character class matching single characters. The count is of
		// non-overlapping matches.
		return Regex.Matches(output, Regex.Escape(line)).Count;
	}

	[Fact]
	public void Boot_ShowsTheBannerAndTheShieldButtonOnlyOutsideTheTutorial()
	{
		// Started without a save, the game is in the tutorial. There the banner still shows, but
		// the shield button must stay hidden even after a tap and a second's wait.
		using (var tutorial = new ExampleProcess())
		{
			Assert.Contains("[plugin:ads] banner shown", tutorial.Boot);
			Assert.DoesNotContain("shield [button]", tutorial.TapWhen(true) + tutorial.Send("wait 1") + tutorial.Screen());
		}
		// A level-2 save is past the tutorial, so the same tap and wait now bring up the shield
		// button.
		using (var game = new ExampleProcess(ExampleProcess.SaveAtLevel(2)))
		{
			Assert.Contains("shield [button]", game.TapWhen(true) + game.Send("wait 1") + game.Screen());
		}
	}

	[Fact]
	public void Relive_PlaysTheVideoAndResumesOnTheSameRingsAndScore()
	{
		using (var game = new ExampleProcess(ExampleProcess.SaveAtLevel(2)))
		{
			string s = game.BreakThenMiss();
			// Rings left and score are taken at the miss, so the relive can be checked to resume
			// on exactly these values.
			int left = ExampleProcess.Number(s, @"rings left (\d+)"), score = ExampleProcess.Number(s, @"score (\d+)");
			game.Send("wait 1.6");
			s = game.Send("click relive") + game.Send("wait 0.1") + game.Screen();
			Assert.Contains("[plugin:ads] rewarded video shown", s);
			// The trailing 2 is the level from the save.
			Assert.Contains("[plugin:events] failed_resurre 2", s);
			Assert.Contains("[plugin:events] skin_unlock " + Data.MissionSkin(MISSION_TYPE.RELIVE_COUNT), s);
			Assert.DoesNotContain("UIFailedView", s);
			Assert.Contains(string.Format("score {0}, rings left {1}", score, left), s);
			// Play must really resume: the next well-timed tap breaks a ring and leaves fewer than
			// were recorded.
			Assert.True(ExampleProcess.Number(game.TapWhen(true), @"rings left (\d+)") < left);
		}
	}

	[Fact]
	public void Shield_TurnsAMissIntoOneBrokenRing()
	{
		using (var game = new ExampleProcess(ExampleProcess.SaveAtLevel(2)))
		{
			game.TapWhen(true);
			game.Send("wait 2");
			string s = game.Send("click shield") + game.Send("wait 0.1") + game.Screen();
			Assert.Contains("[plugin:ads] rewarded video shown", s);
			Assert.Contains("[plugin:events] shield 2", s);
			Assert.Contains("shield on", s);
			Assert.DoesNotContain("shield [button]", s);
			int left = ExampleProcess.Number(s, @"rings left (\d+)");
			// With the shield on, a mistimed tap costs one ring instead of failing the level. For
			// example, 12 rings left becomes 11, and the shield switches off.
			s = game.TapWhen(false);
			Assert.DoesNotContain("UIFailedView", s);
			Assert.Contains(string.Format("rings left {0}", left - 1), s);
			Assert.Contains("shield off", s);
			// The whole output is searched, because the skin unlock may print before the miss.
			Assert.Contains("[plugin:events] skin_unlock " + Data.MissionSkin(MISSION_TYPE.SHIELD_USE), game.Output);
		}
	}

	[Fact]
	public void Interstitial_ShowsOnEveryThirdContinueWhileAdsAreOn()
	{
		using (var game = new ExampleProcess(ExampleProcess.SaveAtLevel(2)))
		{
			for (int i = 1; i <= 4; i++)
			{
				game.BreakThenMiss();
				string s = game.Send("wait 1.6") + game.Send("tap") + game.Send("wait 0.1");
				// The expected interstitial count over the four continues is 0, 0, 1, 0, so only
				// the third continue shows one.
				Assert.Equal(i == 3 ? 1 : 0, Count(s, "[plugin:ads] interstitial shown"));
				Assert.DoesNotContain("UIFailedView", game.Screen());
			}
		}
	}

	[Fact]
	public void RemoveAds_AsksBillingWhichAnswersUnpaidAndAdsStayOn()
	{
		using (var game = new ExampleProcess(ExampleProcess.SaveAtLevel(2)))
		{
			string s = game.Send("click ads") + game.Send("wait 0.1") + game.Screen();
			// By default billing answers USER_CANCELED, so the banner and the ads button stay and
			// no tip view opens.
			Assert.Contains("[plugin:billing] purchase 001: USER_CANCELED", s);
			Assert.Contains("ads [button]", s);
			Assert.DoesNotContain("banner hidden", s);
			Assert.DoesNotContain("UITipsView", s);
		}
	}

	[Fact]
	public void AppEvents_EachActionPrintsItsEventOnce()
	{
		using (var game = new ExampleProcess(ExampleProcess.SaveAtLevel(2)))
		{
			string s = game.Send("click setting") + game.Send("click sound") + game.Send("click music")
				+ game.Send("click vibration") + game.Send("click gift") + game.Send("click unlock_close")
				+ game.Send("click skin") + game.Send("wait 0.1") + game.Send("click skin_exit");
			// Each value is the state after one click. For example, vibration starts on, so one
			// click prints vibrate_set False. The space after "setting" keeps that match to its
			// own event name.
			foreach (string e in new string[] { "setting ", "sound_set True", "music_set True", "vibrate_set False", "gift_click True", "skin_set 1" })
			{
				Assert.Equal(1, Count(s, "[plugin:events] " + e));
			}
			game.BreakThenMiss();
			game.Send("wait 1.6");
			game.Send("tap");
			// Output holds everything printed so far, so a count of 1 also shows that no event
			// repeats across the session.
			s = game.Output;
			Assert.Equal(1, Count(s, "[plugin:events] start_game 2"));
			Assert.Equal(1, Count(s, "[plugin:events] level_failed 2"));
			Assert.Equal(1, Count(s, "[plugin:events] failed_continue 2"));
			game.PlayToWin();
			game.Send("wait 2");
			Assert.Equal(1, Count(game.Output, "[plugin:events] level_pass 2"));
		}
	}

	[Fact]
	public void Vibration_OnABreakUntilItIsTurnedOff()
	{
		using (var game = new ExampleProcess(ExampleProcess.SaveAtLevel(2)))
		{
			// A breaking tap vibrates for 20 ms while vibration is on.
			Assert.Contains("[plugin:vibrator] vibrate 20 ms", game.TapWhen(true));
		}
		using (var game = new ExampleProcess(ExampleProcess.SaveAtLevel(2)))
		{
			game.Send("click vibration");
			// After one click turns vibration off, neither the tap nor the two seconds after it
			// reach the vibrator.
			Assert.DoesNotContain("[plugin:vibrator]", game.TapWhen(true) + game.Send("wait 2"));
		}
	}
}
