/*
 * On click, picks the right character for a PVE game, starts preparations, then hides the left
 * ad-unlock object, the sibling SelectLeftButton and itself, so no second pick can follow.
 */
using UnityEngine;

public class SelectRightButton : MonoBehaviour
{
    private GameController controller;
	private GameObject leftButton;

	void Start ()
    {
        controller = GameObject.Find ("/Game").GetComponent<GameController>();
		leftButton = transform.parent.FindChild ("SelectLeftButton").gameObject;
	}

    public void OnClick()
    {
        controller.charSelected = controller.right;
		controller.StartPrepairations(GAME_MODE.PVE);
		controller.charSelectionController.leftAdUnlock.SetActive (false);
		leftButton.SetActive (false);
		gameObject.SetActive (false);
	}
}
