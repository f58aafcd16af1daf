/*
 * Animated K.O. image used by the parent Decorator. StartAppearAnim plays the appear animation,
 * whose end event hides every child image and hands control back to the decorator, and
 * StartIdleAnim resets the image.
 */
using UnityEngine;

public class KOImage : MonoBehaviour
{
   public GameObject imageObject;
   Animator animator;
   Decorator decorator;
   GameController controller;

	bool initialized;

	public void Init ()
	{
		// Runs only once; later calls keep the first lookups.
		if (initialized)
			return;
		
		decorator = transform.parent.GetComponent <Decorator>();
		animator = GetComponent <Animator>();

		controller = GameObject.Find ("/Game").GetComponent<GameController>();

		imageObject = transform.FindChild ("K.O.").gameObject;

		initialized = true;
	}

	void OnAppearCompleteAnimEvent ()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild (i).gameObject.SetActive (false);
		}

		decorator.KOIAppearComplete ();
	}


	public void StartIdleAnim ()
	{
		RectTransform rTransform = GetComponent <RectTransform>();
		
		// Scale is reset to zero so the animation starts from an invisible image.
		rTransform.localScale = Vector3.zero;

		animator.SetTrigger ("IDLE");
	}

	public void StartAppearAnim ()
	{
		RectTransform rTransform = GetComponent <RectTransform>();
		
		rTransform.localScale = Vector3.zero;

		if (animator == null)
			animator = GetComponent <Animator>();

		animator.SetTrigger ("APPEAR");
	}

	void OnEnable ()
	{
		// Fills in references when the image is enabled before Init has run.
		if (controller == null)
		{
			controller = GameObject.Find ("/Game").GetComponent<GameController>();
		}

		if (imageObject == null)
			imageObject = transform.FindChild ("K.O.").gameObject;
	}
}
