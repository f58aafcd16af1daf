/*
 * Clicking activates the SettingsUI object found under this button's grandparent at Start.
 */
using UnityEngine;

public class OpenSettingsButton : MonoBehaviour
{
    private Transform settingsUI;

	// Use this for initialization
	void Start ()
	{
        settingsUI = gameObject.transform.parent.parent.FindChild ("SettingsUI");
	}
	
    public void OnClick()
    {
        settingsUI.gameObject.SetActive (true);
    }
}
