// Stands in for the game's Android plugin and the analytics service behind it: each app event
// prints its name and values.
using System;

namespace org.lanbevio.sdk.facebook
{
	public class FacebookAppEventsHelper
	{
		static FacebookAppEventsHelper sInstance;

		public static FacebookAppEventsHelper getInstance()
		{
			return sInstance ?? (sInstance = new FacebookAppEventsHelper());
		}

		static void Log(string name, params object[] values)
		{
			Console.WriteLine("[plugin:events] {0} {1}", name, string.Join(" ", values));
		}

		public void startFromCSharp(string receiver) { }
		public void logStart_gameEvent(int level) { Log("start_game", level); }
		public void logLevel_passEvent(int level) { Log("level_pass", level); }
		public void logLevel_failedEvent(int level, float progress) { Log("level_failed", level, progress); }
		public void logShieldEvent(int level) { Log("shield", level); }
		public void logSkin_unlockEvent(int skinKey) { Log("skin_unlock", skinKey); }
		public void logSkin_setEvent(int skinKey) { Log("skin_set", skinKey); }
		public void logSettingEvent() { Log("setting"); }
		public void logGift_clickEvent(bool click) { Log("gift_click", click); }
		public void logSound_setEvent(bool on) { Log("sound_set", on); }
		public void logMusic_setEvent(bool on) { Log("music_set", on); }
		public void logVibrate_setEvent(bool on) { Log("vibrate_set", on); }
		public void logFailed_resurreEvent(int level) { Log("failed_resurre", level); }
		public void logFailed_continueEvent(int level) { Log("failed_continue", level); }
		public void logPass_continueEvent(int level) { Log("pass_continue", level); }
	}
}
