/*
 * At start, switches on the assigned FPS display object when GameConst.GAME_SHOW_FPS is set, and
 * otherwise leaves its active state as the scene has it.
 */
using UnityEngine;

public class UIDebug : MonoBehaviour {

    //--------------------------------
    public GameObject   mFpsShower;
    //--------------------------------
	// Use this for initialization
	void Start () {
        if (GameConst.GAME_SHOW_FPS)
        {
            mFpsShower.SetActive(true);
        }
	}
}
