/*
 * Forwards a click on the right tap area to the TapControllerPVP on its parent, for the right
 * character; Init must run first.
 */
using UnityEngine;

public class TapRight : MonoBehaviour
{
    private TapControllerPVP tapController;
    private GameController controller;

    public void Init()
    {
        tapController = transform.parent.GetComponent<TapControllerPVP> ();
        controller = GameObject.Find ("/Game").GetComponent<GameController>();
    }

    public void OnClick()
    {
        tapController.RegisterTap(controller.right);
    }
}
