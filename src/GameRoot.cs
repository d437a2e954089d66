/*
 * Builds the GameBox from its prefab on Start, under this object's transform, only if one is not
 * already assigned.
 */
using UnityEngine;

public class GameRoot : MonoBehaviour {
	[SerializeField] public GameObject mPrefebGameBox;
	private Transform mTrans;
	public GameObject mGameBox;
	// Use this for initialization
	void Start () {
		mTrans = gameObject.transform;
		BuildGameBox();
	}

	void BuildGameBox() {
		if (mGameBox == null) {
			mGameBox = GameObject.Instantiate(mPrefebGameBox);
			mGameBox.transform.parent = mTrans;
		}
	}
}
