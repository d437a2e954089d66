/*
 * Shows a message dialog with an OK button that destroys it. UpdateData must be called before
 * Start, which copies the stored text into the label.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITipsView : MonoBehaviour
{
    [SerializeField]
    private Text mDesc;
    [SerializeField]
    private Text mBtnText;

    private string mDescString = string.Empty;

    // Use this for initialization
    void Start()
    {
        mDesc.text = mDescString;
        mBtnText.text = CfgDataLangText.T("BTN_OK");
    }

    public void OnClickClose()
    {
        Destroy(gameObject);
    }

    public void UpdateData(string aDesc)
    {
        mDescString = aDesc;
    }

}
