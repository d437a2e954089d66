/*
 * Plays the game's main jobs end to end, each in a separate example process that starts either
 * with no save or from a save at level 2. Tests send the same text commands a player types and
 * search the printed screen for expected lines. The expected text, colours and formats come from
 * the shipped JSON tables through Data, so changing a table updates the expectations too. Each
 * `using` block disposes its process, which sends "quit" to the game.
 */
using System.IO;
using Xunit;

/// <summary>
/// The game's jobs, each run through the start (example/) on its own save.
/// </summary>
public class GameJobsTests
{
	[Fact]
	public void Boot_ShowsTheTutorialWithItsGuideMusicAndColourSet()
	{
		// No save file is given, so the game begins at level 1 in the tutorial.
		using (var game = new ExampleProcess())
		{
			string s = game.Screen();
			Assert.Contains("game: level 1, score 0, rings left 6", s);
			Assert.Contains("guide_tips \"" + Data.Text("guide.STEP_01") + "\"", s);
			Assert.Contains("music: music_BGM playing", s);
			// The background expected at boot is the bg field of colour row 2 in the shipped
			// table.
			Assert.Contains("camera: background " + Data.Colour(2, "bg"), s);
		}
	}

	[Fact]
	public void Tutorial_EachTapBreaksOneRingAndStepsTheGuide()
	{
		using (var game = new ExampleProcess())
		{
			int angle = ExampleProcess.Number(game.Screen(), @"top ring at (\d+) degrees");
			game.Send("wait 1");
			// The angle is the same after a second, so the tutorial's top ring holds still before
			// the first tap.
			Assert.Equal(angle, ExampleProcess.Number(game.Screen(), @"top ring at (\d+) degrees"));
			string s = game.TapWhen(true);
			Assert.Contains("rings left 5", s);
			Assert.Contains(Data.Text("guide.STEP_02"), s);
			game.Send("wait 1.5");
			// After the first break, the new top ring is expected to turn, so its angle differs
			// after 1.5 s.
			Assert.NotEqual(angle, ExampleProcess.Number(game.Screen(), @"top ring at (\d+) degrees"));
			s = game.TapWhen(true);
			Assert.Contains("rings left 4", s);
			Assert.Contains(Data.Text("guide.STEP_03"), s);
		}
	}

	[Fact]
	public void Play_BreakScoresLevelTimesTriangleAndAMissBreaksTheBall()
	{
		using (var game = new ExampleProcess(ExampleProcess.SaveAtLevel(2)))
		{
			int left = ExampleProcess.Number(game.Screen(), @"rings left (\d+)");
			string s = game.TapWhen(true);
			// One tap can break several rings, so n counts every ring that dropped from the count.
			int n = left - ExampleProcess.Number(s, @"rings left (\d+)");
			Assert.True(n >= 1);
			// Score is level times the triangle number of n; at level 2 with n = 3 it is 2 * 6 =
			// 12.
			Assert.Equal(2 * n * (n + 1) / 2, ExampleProcess.Number(s, @"score (\d+)"));
			Assert.True(ExampleProcess.Number(s, @"bar size (\d+)x") > 0);
			// The hit tip appears only for a multi-ring break, that is when n > 1.
			Assert.Equal(n > 1, s.Contains("hit_tips \"" + string.Format(Data.Text("GAME_HIT_TIPS"), n) + "\""));
			// The wait gives the next ring time to drop in before the test taps on an unbreakable
			// segment.
			game.Send("wait 2");
			s = game.TapWhen(false);
			Assert.Contains("UIFailedView", s);
			// Progress is the floored share of rings broken, for example n = 1 of 6 gives
			// floor(16.67) = 16.
			int percent = (int)System.Math.Floor((float)n / (float)left * 100f);
			Assert.Contains("progress_tips \"" + string.Format(Data.Text("GAME_PROGRESS"), percent) + "\"", s);
			Assert.Contains("sound_ball_break playing", s);
		}
	}

	[Fact]
	public void Win_OpensTheWinViewThenTheMenuWithTheBestAndTheNextLevel()
	{
		using (var game = new ExampleProcess(ExampleProcess.SaveAtLevel(2)))
		{
			string s = game.PlayToWin();
			int score = ExampleProcess.Number(s, @"score (\d+)");
			Assert.Contains("level \"" + string.Format(Data.Text("WIN_PASS_TIPS"), 2) + "\"", s);
			Assert.Contains("best \"" + string.Format(Data.Text("NEW_RECORD"), score) + "\"", s);
			// The first tap closes the win view onto the menu, which shows the new best score.
			s = game.Send("tap") + game.Screen();
			Assert.DoesNotContain("UIWinView", s);
			Assert.Contains("best_score \"" + score + "\"", s);
			// The second tap leaves the menu and starts the next level.
			s = game.Send("tap") + game.Screen();
			Assert.DoesNotContain("UIMainMenu", s);
			Assert.Contains("game: level 3", s);
		}
	}

	[Fact]
	public void Failed_ContinuesOnTheSameLevelWithScoreZeroAfterTheCountdownOrATap()
	{
		using (var game = new ExampleProcess(ExampleProcess.SaveAtLevel(2)))
		{
			Assert.Contains("UIFailedView", game.BreakThenMiss());
			// At 4 s the failed view is still open; by 5.5 s it has closed on its own.
			game.Send("wait 4");
			Assert.Contains("UIFailedView", game.Screen());
			game.Send("wait 1.5");
			string s = game.Screen();
			Assert.DoesNotContain("UIFailedView", s);
			Assert.Contains("game: level 2, score 0", s);

			Assert.Contains("UIFailedView", game.BreakThenMiss());
			// A tap straight after the failure reaches a button that is not interactable yet.
			Assert.Contains("UIFailedView(Clone) [button, not interactable]", game.Send("tap") + game.Screen());
			// After 1.6 s, a tap is accepted and the same level restarts with score 0.
			s = game.Send("wait 1.6") + game.Send("tap") + game.Screen();
			Assert.DoesNotContain("UIFailedView", s);
			Assert.Contains("game: level 2, score 0", s);
		}
	}

	[Fact]
	public void Save_KeepsLevelBestScoreAndSettingsAcrossARestart()
	{
		string prefs;
		int score;
		using (var game = new ExampleProcess())
		{
			// The game starts without a save, so winning here finishes level 1 and the restart
			// should be on level 2.
			score = ExampleProcess.Number(game.PlayToWin(), @"score (\d+)");
			game.Send("tap");
			Assert.Contains("sound_off", game.Send("click sound") + game.Screen());
			prefs = game.PrefsFile;
		}
		// The second process reuses the first one's prefs file, which stands in for a restart of
		// the game.
		using (var game = new ExampleProcess(prefs))
		{
			string s = game.Screen();
			Assert.Contains("game: level 2", s);
			Assert.Contains("best_score \"" + score + "\"", s);
			Assert.Contains("sound_off", s);
		}
		// The test deletes the prefs file it created, since each fresh ExampleProcess writes a new
		// temporary one.
		File.Delete(prefs);
	}
}
