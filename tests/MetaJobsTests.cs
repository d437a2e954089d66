/*
 * Drives the menus and meta-game of the example process from a save at level 2, using the same
 * click, tap and wait commands a player would type. Tests read the printed screen for view names,
 * sizes, sprite names and labels, and build the expected labels from the shipped tables through
 * Data. Two tests save to a prefs file and start a second process on it to check that settings
 * persist. Each test leaves its process through Dispose.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Menus and meta-game through the start: settings, the skin screen and skin trial, missions with
/// their reward popups and red dot, and the timed gift.
/// </summary>
public class MetaJobsTests
{
	[Fact]
	public void Settings_OpenAndCloseTheColumnAndEachToggleSurvivesARestart()
	{
		string prefs;
		using (var game = new ExampleProcess(ExampleProcess.SaveAtLevel(2)))
		{
			// Half a second after opening, the horizontal bar is already narrower than its full
			// 830 width.
			string s = game.Send("click setting") + game.Send("wait 0.5") + game.Screen();
			Assert.True(ExampleProcess.Number(s, @"horizontal size (\d+)x") < 830);
			// After 3 s more, the vertical column has grown to its full 150x830.
			Assert.Contains("vertical size 150x830", game.Send("wait 3") + game.Screen());
			// Closing restores both bars to 150 on their short side after 4 s.
			s = game.Send("click setting_exit") + game.Send("wait 4") + game.Screen();
			Assert.Contains("horizontal size 830x150", s);
			Assert.Contains("vertical size 150x150", s);

			// Each toggle is clicked once, turning sound, music and vibration off together.
			s = game.Send("click sound") + game.Send("click music") + game.Send("click vibration") + game.Screen();
			foreach (string off in new string[] { "sound_off", "music_off", "vibration_off" }) Assert.Contains(off, s);
			Assert.DoesNotContain("sound_on", s);
			// Music off pauses the background track rather than stopping it.
			Assert.Contains("music: music_BGM paused", s);
			// With sound off, a breaking tap reports no sound on either channel.
			Assert.Contains("sounds: none, none", game.TapWhen(true));
			prefs = game.PrefsFile;
		}
		// The new process loads the saved prefs, so all three toggles should still read off.
		using (var game = new ExampleProcess(prefs))
		{
			string s = game.Screen();
			foreach (string off in new string[] { "sound_off", "music_off", "vibration_off" }) Assert.Contains(off, s);
			Assert.Contains("music: music_BGM paused", s);
			// Clicking music again resumes the paused track.
			Assert.Contains("music: music_BGM playing", game.Send("click music") + game.Screen());
		}
	}

	[Fact]
	public void SkinScreen_EquipsOnlyOpenSkinsAndATriedSkinLastsUntilTheNextFailure()
	{
		using (var game = new ExampleProcess(ExampleProcess.SaveAtLevel(2)))
		{
			string s = game.Send("click skin") + game.Send("wait 0.1") + game.Screen();
			// Twelve skin buttons with eleven lock markers leave exactly one skin open at this
			// save.
			Assert.Equal(12, Regex.Matches(s, Regex.Escape("skin_item(Clone) [button]")).Count);
			Assert.Equal(11, Regex.Matches(s, @"\n +lock\n").Count);
			// Selecting the locked skin "Gift" shows its mission goal and offers no ad trial.
			s = game.Send("click Gift") + game.Screen();
			Assert.Contains("target \"" + Data.Text("mission.DESC_02") + "\"", s);
			Assert.DoesNotContain("skin_ad", s);
			s = game.Send("click skin_exit") + game.Screen();
			Assert.DoesNotContain("skin_set", s);
			// Leaving without equipping anything keeps skin 1 on the ball.
			Assert.Contains("ball skin 1", s);

			s = game.Send("click skin") + game.Send("wait 0.1") + game.Send("click Ruby") + game.Screen();
			Assert.Contains("ad_try_label \"" + Data.Text("mission.AD_TRY") + "\"", s);
			// The preview of a locked skin uses its disabled sprite.
			Assert.Contains("preview sprite skin_04_dis", s);
			// The mission goal is shown as 0 of 100.
			Assert.Contains("target \"" + string.Format(Data.Text("mission.DESC_04"), 0, 100) + "\"", s);
			s = game.Send("click skin_ad") + game.Send("wait 0.1") + game.Screen();
			Assert.Contains("[plugin:ads] rewarded video shown", s);
			// The ad button disappears once the rewarded video has been shown.
			Assert.DoesNotContain("skin_ad", s);
			s = game.Send("click skin_exit") + game.Screen();
			Assert.Contains("[plugin:events] skin_set 4", s);
			// Leaving the screen after the trial equips skin 4 and sends a skin_set event to the
			// plugin.
			Assert.Contains("ball skin 4", s);

			game.BreakThenMiss();
			// Continuing after a failure puts the trial skin back to skin 1.
			Assert.Contains("ball skin 1", game.Send("wait 1.6") + game.Send("tap") + game.Send("wait 1") + game.Screen());
		}
	}

	[Fact]
	public void Missions_CountUpOpenTheSkinAndShowTheRewardThenTheRedDotUntilTheSkinScreen()
	{
		using (var game = new ExampleProcess(ExampleProcess.SaveAtLevel(2)))
		{
			game.BreakThenMiss();
			game.Send("wait 1.6");
			// The relive continues the run, so the next miss is this session's second failure.
			game.Send("click relive");
			game.Send("wait 2");
			game.TapWhen(false);
			string s = game.Send("wait 1.6") + game.Send("tap") + game.Send("wait 0.5") + game.Screen();
			Assert.Contains("UIRewardsView", s);
			Assert.Contains("name \"" + Data.Text("skin.NAME_06") + "\"", s);
			// After the single relive, the rewards view shows mission 06 at 1 of 1 together with
			// the skin it unlocks.
			Assert.Contains("target \"" + string.Format(Data.Text("mission.DESC_06"), 1, 1) + "\"", s);
			s = game.Send("click rewards_ok") + game.Send("wait 0.3") + game.Screen();
			Assert.DoesNotContain("UIRewardsView", s);
			// Closing the reward leaves a red dot on the skin button.
			Assert.Contains("skin_red_dot", s);

			s = game.Send("click skin") + game.Send("wait 0.1") + game.Screen();
			// The unlocked skin, Sunset, carries a "new" mark on the skin screen.
			Assert.Matches(@"name ""Sunset""\n +new\n", s);
			s = game.Send("click Starry Sky") + game.Send("click skin_ad") + game.Send("wait 0.1") + game.Screen();
			// Watching the Starry Sky ad counts mission 10 up to 1 of 2.
			Assert.Contains("target \"" + string.Format(Data.Text("mission.DESC_10"), 1, 2) + "\"", s);
			// Visiting the skin screen clears the red dot once it is left.
			Assert.DoesNotContain("skin_red_dot", game.Send("click skin_exit") + game.Screen());
		}
	}

	[Fact]
	public void TimedGift_ShowsTheTimeLeftOfThe72HoursAndStaysLocked()
	{
		using (var game = new ExampleProcess(ExampleProcess.SaveAtLevel(2)))
		{
			string s = game.Screen();
			// Right after the start, the gift countdown reads 71 or 72 hours plus two minute
			// digits.
			Match left = Regex.Match(s, "gift_countdown \"(7[12]):(\\d\\d)\"");
			Assert.True(left.Success, s);
			Assert.DoesNotContain("gift_red_dot", s);
			s = game.Send("click gift") + game.Screen();
			// The gift view repeats the same hours and minutes as its target text.
			Assert.Contains("target \"" + left.Groups[1].Value + ":" + left.Groups[2].Value + "\"", s);
			// No receive button appears while the countdown is still running.
			Assert.DoesNotContain("unlock_receive", s);
			Assert.DoesNotContain("UIUnLockView", game.Send("click unlock_close") + game.Screen());
		}
	}
}
