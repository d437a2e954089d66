using UnityEngine;

public class AnimEventFuncs : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Called from an animation event by name, so renaming this method breaks the link with the
	/// clip.
	/// </summary>
	void OnBallDownToBottom(int idx) {
		GameGlobal.GameOnBallDownToBottom (idx);
	}
}
