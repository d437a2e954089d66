/*
 * Sends game analytics events to the Android side. Each log method passes a fixed method-name
 * string and its arguments unchanged to the inherited CallJava, with no checks or state of its
 * own. GetInstance hands out one instance, created on first use.
 */
using UnityEngine;

namespace GameSdk
{
	public class SdkHelperFacebookAppEvents: SdkHelperAndroid  {
		/// <summary>
		/// Set on the first GetInstance call and kept afterwards. The public constructor still
		/// allows separate instances.
		/// </summary>
		private static SdkHelperFacebookAppEvents _instance = null;

		public SdkHelperFacebookAppEvents () {
		}

		public static SdkHelperFacebookAppEvents GetInstance() {
			if (_instance == null) {
				_instance = new SdkHelperFacebookAppEvents ();
			}
			return _instance;
		}

		/// <summary>
		/// The name strings are plain literals spelled like the C# methods, so the compiler does
		/// not check them and a misspelling shows up only when the call is made.
		/// </summary>
		public void logStart_gameEvent (int level) {
			CallJava ("logStart_gameEvent", level);
		}

		public void logLevel_passEvent (int level) {
			CallJava ("logLevel_passEvent", level);
		}

		public void logLevel_failedEvent (int level, float progress) {
			CallJava ("logLevel_failedEvent", level, progress);
		}

		public void logShieldEvent (int level) {
			CallJava ("logShieldEvent", level);
		}

		public void logSkin_unlockEvent (int skinKey) {
			CallJava ("logSkin_unlockEvent", skinKey);
		}

		public void logSkin_setEvent (int skinKey) {
			CallJava ("logSkin_setEvent", skinKey);
		}

		public void logSettingEvent () {
			CallJava ("logSettingEvent");
		}

		public void logGift_clickEvent (bool click) {
			CallJava ("logGift_clickEvent", click);
		}

		public void logSound_setEvent (bool on) {
			CallJava ("logSound_setEvent", on);
		}

		public void logMusic_setEvent (bool on) {
			CallJava ("logMusic_setEvent", on);
		}

		public void logVibrate_setEvent (bool on) {
			CallJava ("logVibrate_setEvent", on);
		}

		public void logFailed_resurreEvent (int level) {
			CallJava ("logFailed_resurreEvent", level);
		}

		public void logFailed_continueEvent (int level) {
			CallJava ("logFailed_continueEvent", level);
		}

		public void logPass_continueEvent (int level) {
			CallJava ("logPass_continueEvent", level);
		}
	}
}
