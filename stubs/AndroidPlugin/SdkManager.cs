// Stands in for the game's Android plugin and the phone's vibrator behind it: a vibration prints
// its length.
using System;

namespace org.lanbevio.sdk
{
	public class SdkManager
	{
		static SdkManager sInstance;

		public static SdkManager getInstance()
		{
			return sInstance ?? (sInstance = new SdkManager());
		}

		public void vibrate(int milliseconds)
		{
			Console.WriteLine("[plugin:vibrator] vibrate {0} ms", milliseconds);
		}
	}
}
