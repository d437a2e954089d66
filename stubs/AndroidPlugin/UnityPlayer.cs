// Stands in for the game's Android plugin: Unity's Java side, through which the plugin answers the
// game. A message is queued and the engine stand-in sends it on the next frame.
namespace com.unity3d.player
{
	public static class UnityPlayer
	{
		public static void UnitySendMessage(string objectName, string methodName, string message)
		{
			UnityEngine.EngineHost.QueueMessage(objectName, methodName, message);
		}
	}
}
