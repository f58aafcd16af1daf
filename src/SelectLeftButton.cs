/*
 * On click, picks the left character for a PVE game, starts preparations, then hides the right
 * ad-unlock object, the sibling SelectRightButton and itself, so no second pick can follow.
 */
using UnityEngine;

public class SelectLeftButton : MonoBehaviour
{
    private GameController controller;
	private GameObject rightButton;

	void Start ()
    {
        controller = GameObject.Find ("/Game").GetComponent<GameController>();
		rightButton = transform.parent.FindChild ("SelectRightButton").gameObject;
	}

    public void OnClick()
    {
        controller.charSelected = controller.left;
		controller.StartPrepairations (GAME_MODE.PVE);
		controller.charSelectionController.rightAdUnlock.SetActive (false);
		rightButton.SetActive (false);
		gameObject.SetActive (false);
	}
}
