/*
 * Toggles sound effects by swapping two child images, Enabled and Disabled, and passing the new
 * setting to the SoundController.
 */
using UnityEngine;

public class SoundButton : MonoBehaviour
{
    private SoundController soundController;

    private Transform enabled;
    private Transform disabled;

    /// <summary>
    /// Syncs the images to soundController.isSFX; this fills the references, so it must run before
    /// OnClick.
    /// </summary>
    void Start ()
    {
        enabled = transform.FindChild ("Enabled");
        disabled = transform.FindChild ("Disabled");
        soundController = GameObject.Find ("/Game").GetComponent<GameController> ().soundController;
        if (soundController.isSFX) {
            disabled.gameObject.SetActive (false);
            enabled.gameObject.SetActive (true);
        } else {
            disabled.gameObject.SetActive (true);
            enabled.gameObject.SetActive (false);
        }
    }
	
    public void OnClick()
    {
        // The active child, not isSFX, decides the new state; if both children are active or both
        // are inactive, the click does nothing.
        if (enabled.gameObject.activeSelf && !disabled.gameObject.activeSelf) {
            disabled.gameObject.SetActive (true);
            enabled.gameObject.SetActive (false);
            soundController.EnableSFX (false);
        } else if (!enabled.gameObject.activeSelf && disabled.gameObject.activeSelf) {
            disabled.gameObject.SetActive (false);
            enabled.gameObject.SetActive (true);
            soundController.EnableSFX (true);
        }
    }

}
