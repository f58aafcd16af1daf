/*
 * Music toggle with an Enabled and a Disabled child icon. Start shows the icon that matches the
 * sound controller's music setting, and each click swaps the icons and turns music on or off.
 */
using UnityEngine;

public class MusicButton : MonoBehaviour
{
    Transform enabled;
    Transform disabled;

    SoundController soundController;

    void Start()
    {
        enabled = transform.FindChild("Enabled");
        disabled = transform.FindChild("Disabled");
        
		soundController = GameObject.Find ("/Game").GetComponent <GameController>().soundController;

        if (soundController.isMusic)
        {
            disabled.gameObject.SetActive(false);
            enabled.gameObject.SetActive(true);
        }
        else
        {
            disabled.gameObject.SetActive(true);
            enabled.gameObject.SetActive(false);
        }
    }
	
	public void OnClick()
    {
        // Acts only when exactly one icon is active; if both or neither are active, the click does
        // nothing.
        if (enabled.gameObject.activeSelf && !disabled.gameObject.activeSelf)
        {
            disabled.gameObject.SetActive(true);
            enabled.gameObject.SetActive(false);
            
            soundController.EnableMusic (false);
        }
        else if (!enabled.gameObject.activeSelf && disabled.gameObject.activeSelf)
        {
            disabled.gameObject.SetActive(false);
            enabled.gameObject.SetActive(true);
            
            soundController.EnableMusic (true);
        }
    }
}
