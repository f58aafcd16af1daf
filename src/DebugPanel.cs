/*
 * Shows debug text in the Text component on this object's first child; Init must run before
 * ShowDebugInfo.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugPanel : MonoBehaviour 
{
    Text textPanel;
    bool intialized = false;

    public void Init()
    {
        if (intialized == true)
            return;

        textPanel = transform.GetChild(0).GetComponent<Text>();
    }

    public void ShowDebugInfo(string info)
    {
        textPanel.text = info;
    }
}
