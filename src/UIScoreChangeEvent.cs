/*
 * Targets for animation events on score labels: destroy the label, or reset its animator state and
 * hide it.
 */
using UnityEngine;

public class UIScoreChangeEvent : MonoBehaviour
{
    public void DoDestory()
    {
        Destroy(gameObject);
    }

    public void ResetAnimaton()
    {
        GetComponent<Animator>().SetInteger("state", 0);
    }
    
    public void TipsFinish()
    {
        ResetAnimaton();
        gameObject.SetActive(false);
    }
}
