using UnityEngine;

public class CloseSettingsButton : MonoBehaviour
{
    private GameObject settingsPanel;

	// Use this for initialization
	void Start ()
	{
        // Assumes the settings panel is the grandparent of this button.
        settingsPanel = gameObject.transform.parent.parent.gameObject;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

    public void OnClick()
    {
        settingsPanel.SetActive(false);
    }
}
