/*
 * Makes sure the main menu object is active when the scene starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIRoot : MonoBehaviour
{
    public GameObject mMainMenu;
    void Start()
    {
        if (!mMainMenu.activeSelf)
            mMainMenu.SetActive(true);
    }
}
