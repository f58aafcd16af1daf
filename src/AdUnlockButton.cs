/*
 * Lets a character be unlocked by tapping this sprite. Each time it is enabled it greys itself out
 * and ignores taps unless the ad unlock flag is set, and a tap is passed to the parent selection
 * controller.
 */
using UnityEngine;

public class AdUnlockButton : MonoBehaviour
{
	private CharSelectionController selectionController;
	private SpriteRenderer spriteRenderer;

	private bool isClickable = true;

	public void Init ()
	{
		selectionController = transform.parent.GetComponent <CharSelectionController>();
	}

	void OnMouseDown ()
	{
		if (isClickable)
			selectionController.AdUnlockClicked (this);
	}

	void OnEnable ()
	{
		if (spriteRenderer == null)
			spriteRenderer = GetComponent<SpriteRenderer>();

		if (Singleton<Advertisement>.Instance.isAdColonyUnlock)
		{
			spriteRenderer.color = Color.white;
			isClickable = true;
		}
		else
		{
			spriteRenderer.color = Color.grey;
			isClickable = false;
		}
	}
}
