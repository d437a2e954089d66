using UnityEngine;

namespace GameSdk
{
	public class SdkHelperFacebookAppEvents: SdkHelperAndroid  {
		private static SdkHelperFacebookAppEvents _instance = null;

		public SdkHelperFacebookAppEvents () {
		}

		public static SdkHelperFacebookAppEvents GetInstance() {
			if (_instance == null) {
				_instance = new SdkHelperFacebookAppEvents ();
			}
			return _instance;
		}

		// Hands the event and its values to the Java helper; nothing happens while there is no
		// bridge.
		private void LogEvent (string method, params object[] args) {
			if (mJo != null) {
				mJo.Call (method, args);
			}
		}

		public void logStart_gameEvent (int level) {
			LogEvent ("logStart_gameEvent", level);
		}

		public void logLevel_passEvent (int level) {
			LogEvent ("logLevel_passEvent", level);
		}

		public void logLevel_failedEvent (int level, float progress) {
			LogEvent ("logLevel_failedEvent", level, progress);
		}

		public void logShieldEvent (int level) {
			LogEvent ("logShieldEvent", level);
		}

		public void logSkin_unlockEvent (int skinKey) {
			LogEvent ("logSkin_unlockEvent", skinKey);
		}

		public void logSkin_setEvent (int skinKey) {
			LogEvent ("logSkin_setEvent", skinKey);
		}

		public void logSettingEvent () {
			LogEvent ("logSettingEvent");
		}

		public void logGift_clickEvent (bool click) {
			LogEvent ("logGift_clickEvent", click);
		}

		public void logSound_setEvent (bool on) {
			LogEvent ("logSound_setEvent", on);
		}

		public void logMusic_setEvent (bool on) {
			LogEvent ("logMusic_setEvent", on);
		}

		public void logVibrate_setEvent (bool on) {
			LogEvent ("logVibrate_setEvent", on);
		}

		public void logFailed_resurreEvent (int level) {
			LogEvent ("logFailed_resurreEvent", level);
		}

		public void logFailed_continueEvent (int level) {
			LogEvent ("logFailed_continueEvent", level);
		}

		public void logPass_continueEvent (int level) {
			LogEvent ("logPass_continueEvent", level);
		}
	}
}
