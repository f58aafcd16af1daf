/*
 * Fires triggers on the black fade panel's animator and reports animation end events back to the
 * parent Decorator, which runs the decoration change.
 */
using UnityEngine;

public class BlackPanel : MonoBehaviour
{
	private Animator animator;

	Decorator decorator;

	void OnEnable ()
	{
		animator = GetComponent <Animator>();
		decorator = transform.parent.GetComponent <Decorator>();
	}

	public void StartCloseAnim ()
	{
		animator.SetTrigger("CLOSE");
	}

	public void StartOpenAnim ()
	{
		animator.SetTrigger ("OPEN");
	}

	public void StartIdleAnim ()
	{
		animator.SetTrigger ("IDLE");
	}

	void OnOpenCompleteAnimEvent ()
	{
		decorator.BPDisappearComplete ();
	}

	/// <summary>
	/// The close animation is what covers the screen, so its end means the panel has appeared.
	/// </summary>
	void OnCloseCompleteAnimEvent ()
	{
		decorator.BPAppearComplete ();
	}
}
