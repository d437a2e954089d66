/*
 * Calls the game directly where no text command reaches, on the game booted once in the test
 * process, and checks camera fitting, the landing event, language switching, mission counting,
 * save upgrades and skin trials. All tests share the same player, managers and static tables, so
 * each one sets up the state it checks. The mission test restores the shipped table and removes
 * its missions in a finally block. InProcessGame.Run and Capture collect the console output that
 * the assertions search.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs that need a call no command makes (slow frames, the landing animation event, the
/// language), and the rules under missions, saved games and skin trials, on the game booted in
/// the test process.
/// </summary>
[Collection("GameStatics")]
public class MetaRulesTests
{
	/// <summary>
	/// Fetched afresh on each use, so every test reads the live player from DataManager.
	/// </summary>
	static dPlayer Player { get { return DataManager.GetInstance().GetPlayer(); } }

	[Fact]
	public void Camera_FitsTheAspectTakesTheLevelColoursAndDropsQualityOnSlowFrames()
	{
		InProcessGame.Boot();
		// The size scales the base 5 from 16:9 to the 2160x1080 screen: 5 * 2 / 1.778 = 5.625.
		Assert.Equal(5f * (2160f / 1080f) / (16f / 9f), Scene.MainCamera.orthographicSize, 3);
		Assert.Equal(GameGlobal.GetColorCfg().clBg, Scene.MainCamera.backgroundColor);
		Assert.Equal(4, QualitySettings.antiAliasing);
		// Four seconds of frames at 30 fps count as slow; the target is put back to 60 before the
		// assertions run.
		Application.targetFrameRate = 30;
		InProcessGame.Run("wait 4");
		Application.targetFrameRate = 60;
		// the first 60-frame window may still hold fast frames from before, so 2x or none
		Assert.True(QualitySettings.antiAliasing < 4);
		// The expected quality level after the slow frames is 1.
		Assert.Equal(1, QualitySettings.GetQualityLevel());
	}

	[Fact]
	public void Landing_EventGivesASplashAStampOnTheTopRingAndAVibration()
	{
		InProcessGame.Boot();
		// Vibration is turned on here so the plugin logs it, whatever an earlier test toggled.
		VibrateManager.GetInstance().SetVibrateOn(true);
		GameObject ball = GameObject.Find("hoopball00");
		// The animation event is sent straight to the ball object, and Capture collects the plugin
		// log it produces.
		string s = InProcessGame.Capture(w => ball.SendMessage("OnBallDownToBottom", 0));
		Assert.Contains("[plugin:vibrator] vibrate 20 ms", s);
		Assert.True(GameObject.Find("ball_splash(Clone)").GetComponent<ParticleSystem>().isPlaying);
		GameObject stamp = GameObject.Find("ball_stamp(Clone)");
		// The stamp hangs three levels below the "hoops" object, so it sits on the top ring.
		Assert.Equal("hoops", stamp.transform.parent.parent.parent.gameObject.name);
		Assert.Equal("idle", stamp.GetComponent<Animator>().state);
		InProcessGame.Run("wait 0.2");
		// The stamp starts idle and has switched to easeout 0.2 s later.
		Assert.Equal("easeout", stamp.GetComponent<Animator>().state);
	}

	[Fact]
	public void Language_ChineseTextsAndEnglishForAnUnknownCode()
	{
		InProcessGame.Boot();
		CfgDataLangText.SetLang(CfgDataLangText.LANG_ZH);
		// Each run opens the skin screen, prints it and closes it again, so the menu is left as it
		// was found.
		string zh = InProcessGame.Run("click skin", "wait 0.1", "screen", "click skin_exit");
		// "xx" is not a known language code, so the texts are expected to fall back to English.
		CfgDataLangText.SetLang("xx");
		string en = InProcessGame.Run("click skin", "wait 0.1", "screen", "click skin_exit");
		Assert.Contains("title \"" + Data.Text("SKIN_TITLE", "zh") + "\"", zh);
		Assert.Contains("name \"" + Data.Text("skin.NAME_01", "zh") + "\"", zh);
		Assert.Contains("title \"" + Data.Text("SKIN_TITLE") + "\"", en);
	}

	/// <summary>
	/// Builds a mission with the given collect mode and target; ballSkinIndex -1 and descKey "x"
	/// keep the rest fixed.
	/// </summary>
	static CfgDataMission Mission(string id, MISSION_TYPE type, int collect, int target)
	{
		return new CfgDataMission { id = id, missionType = (int)type, collectType = collect, targetCount = target, ballSkinIndex = -1, descKey = "x" };
	}

	[Fact]
	public void Missions_CollectByAddMaxMinOrEqualAndCompleteOnce()
	{
		InProcessGame.Boot();
		// Collect modes 0, 1, 2 and 3 map to the add, max, min and equal missions below.
		CfgDataMission.Load(new List<CfgDataMission> {
			Mission("t_add", MISSION_TYPE.HOOP_BREAK_TOTAL, 0, 5), Mission("t_max", MISSION_TYPE.SCORE_IN_ONE_GAME, 1, 10),
			Mission("t_min", MISSION_TYPE.RELIVE_COUNT, 2, -1), Mission("t_equal", MISSION_TYPE.SHIELD_USE, 3, 5),
		});
		MissionManager m = MissionManager.GetInstance();
		try
		{
			m.UpdateMission(MISSION_TYPE.HOOP_BREAK_TOTAL, 2);
			// 2 + 2 = 4 stays below the target of 5, so the mission is not complete yet.
			m.UpdateMission(MISSION_TYPE.HOOP_BREAK_TOTAL, 2);
			Assert.Equal(MISSION_STATE.DEFAULT, Player.GetMissionData("t_add").state);
			// Marking as shown does nothing while the mission is still DEFAULT.
			m.MissionAfterShow("t_add");
			Assert.Equal(MISSION_STATE.DEFAULT, Player.GetMissionData("t_add").state);
			m.UpdateMission(MISSION_TYPE.HOOP_BREAK_TOTAL, 1);
			// 4 + 1 = 5 reaches the target; the extra 3 afterwards leaves the count at 5.
			m.UpdateMission(MISSION_TYPE.HOOP_BREAK_TOTAL, 3);
			Assert.Equal(5, Player.GetMissionData("t_add").count);
			Assert.Equal(MISSION_STATE.COMPLETE, Player.GetMissionData("t_add").state);
			// Only a COMPLETE mission moves to SHOWED.
			m.MissionAfterShow("t_add");
			Assert.Equal(MISSION_STATE.SHOWED, Player.GetMissionData("t_add").state);

			m.UpdateMission(MISSION_TYPE.SCORE_IN_ONE_GAME, 7);
			// Max mode keeps the highest value: 7 stays after 3, and 12 reaches the target of 10.
			m.UpdateMission(MISSION_TYPE.SCORE_IN_ONE_GAME, 3);
			Assert.Equal(7, Player.GetMissionData("t_max").count);
			m.UpdateMission(MISSION_TYPE.SCORE_IN_ONE_GAME, 12);
			Assert.Equal(MISSION_STATE.COMPLETE, Player.GetMissionData("t_max").state);

			m.UpdateMission(MISSION_TYPE.RELIVE_COUNT, 3);
			// Min mode keeps the lower of 0 and 3; -2 then meets the target of -1.
			Assert.Equal(0, Player.GetMissionData("t_min").count);
			m.UpdateMission(MISSION_TYPE.RELIVE_COUNT, -2);
			Assert.Equal(MISSION_STATE.COMPLETE, Player.GetMissionData("t_min").state);

			m.UpdateMission(MISSION_TYPE.SHIELD_USE, 4);
			// Equal mode needs the exact value: 4 is not 5, but 5 completes the mission.
			Assert.Equal(MISSION_STATE.DEFAULT, Player.GetMissionData("t_equal").state);
			m.UpdateMission(MISSION_TYPE.SHIELD_USE, 5);
			Assert.Equal(5, Player.GetMissionData("t_equal").count);
			Assert.Equal(MISSION_STATE.COMPLETE, Player.GetMissionData("t_equal").state);
		}
		finally
		{
			// Restores the shipped mission table and drops the test missions from the player, even
			// when an assertion fails.
			CfgDataMission.Load(DataManager.GetInstance().LoadCfg<CfgDataMission>("Mission"));
			foreach (string id in new string[] { "t_add", "t_max", "t_min", "t_equal" }) Player.GetAllMissionData().Remove(id);
			Player.RefreshMissionShowList();
		}
	}

	[Fact]
	public void PlayerLoad_UpgradesMissingDataAndAShorterSkinArrayWithKeyOneOpen()
	{
		InProcessGame.Boot();
		int skins = CfgDataSkin.GetAll().Length;
		// A storage key with no saved data gives the defaults: level 1, skin 1 open, the last skin
		// closed and a start time set.
		var fresh = new dPlayer(new Storage<dPlayerInner>("test_fresh"));
		fresh.Load();
		Assert.Equal(1, fresh.GetCurLevel());
		Assert.Equal(1, fresh.GetCurBallKey());
		Assert.True(fresh.IsBallOpened(1));
		Assert.False(fresh.IsBallOpened(skins));
		Assert.True(fresh.GetStartTime() > 0);
		// Loading a key that was never saved returns an object, not null.
		Assert.NotNull(new Storage<dPlayerInner>("test_never_saved").Load());

		// The old save lacks missions and lists only two skins; the loader keeps its fields and
		// fills in the rest.
		PlayerPrefs.SetString("test_old", "{\"curLevel\":7,\"startTime\":5,\"ballSkins\":[0,2],\"curBallKey\":2}");
		var old = new dPlayer(new Storage<dPlayerInner>("test_old"));
		old.Load();
		Assert.Equal(7, old.GetCurLevel());
		Assert.Equal(5, old.GetStartTime());
		Assert.Equal(2, old.GetCurBallKey());
		// Key 1 reads OPEN whatever its stored entry, key 2 keeps TRIAL, and the skins past the
		// stored array are LOCK.
		Assert.Equal(SKIN_STATE.OPEN, old.GetBallStateWithKey(1));
		Assert.Equal(SKIN_STATE.TRIAL, old.GetBallStateWithKey(2));
		Assert.Equal(SKIN_STATE.LOCK, old.GetBallStateWithKey(skins));
		// Mission m01 exists after the upgrade, although the old save had no mission data.
		Assert.NotNull(old.GetMissionData("m01"));
	}

	[Fact]
	public void SkinAd_AVideoClosedBeforeItsRewardCountsNothing()
	{
		InProcessGame.Boot();
		// Resetting m10 to 0 makes the count after a single ad exactly 1.
		Player.GetMissionData("m10").count = 0;
		// The plugin message reaches the listener on the next frame, so the skin screen sees a
		// loaded video.
		InProcessGame.Message("OnRewardedVideoAdLoaded", "true");
		InProcessGame.Run("click skin", "wait 0.1", "click Starry Sky", "click skin_ad", "wait 0.1");
		Assert.Equal(1, Player.GetMissionData("m10").count);
		InProcessGame.Message("OnRewardedVideoAdClosed", "");
		// A close message arriving after the reward adds nothing to the count.
		Assert.Equal(1, Player.GetMissionData("m10").count);
		InProcessGame.Run("click skin_exit");
	}

	[Fact]
	public void SkinTrial_EndsOnlyForTheSkinOnTrial()
	{
		InProcessGame.Boot();
		SkinManager skins = SkinManager.GetInstance();
		skins.SetSkinState(1, SKIN_STATE.OPEN);
		skins.SetCurrentSkin(1);
		// A trial check leaves an open, equipped skin as it is.
		skins.CheckTrialSkin();
		Assert.Equal(SKIN_STATE.OPEN, skins.GetSkinState(1));

		// Trading for skin 8 makes it usable, which GetSkinIsOpened reports as open.
		skins.TradeSkinWithKey(8);
		skins.SetCurrentSkin(8);
		Assert.True(skins.GetSkinIsOpened(8));
		skins.CheckTrialSkin();
		// The trial check locks skin 8 again and switches the ball back to skin 1.
		Assert.Equal(SKIN_STATE.LOCK, skins.GetSkinState(8));
		Assert.Equal(1, skins.GetCurrentSkinKey());
	}
}
