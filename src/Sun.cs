/*
 * Moves the sun with DOTween along a curve from its current position, through a fixed arc point,
 * to a fixed finish over ninety seconds, and puts it back at the start when disabled.
 */
using UnityEngine;
using DG.Tweening;

public class Sun : MonoBehaviour
{
	private float xStart = -3.2f, yStart = -1.6f;
	private float xFinish = 5f, yFinish = 4.8f;
	private float xArc = -0.2f, yArc = 2f;

	private float duration = 90f;

	void OnDisable ()
	{
		// Tweens are killed first so that a running path cannot move the sun away from the reset
		// position.
		DOTween.Kill (transform);
		transform.position = new Vector3(xStart, yStart, transform.position.z);
	}

	public void Raise ()
	{

		Vector3 finish = new Vector3 (xFinish, yFinish, transform.position.z);
		Vector3 arc = new Vector3 (xArc, yArc, transform.position.z);
		Vector3[] path = new Vector3[] 
		{
			transform.position,
			arc,
			finish
		};

		transform.DOPath (path, duration, PathType.CatmullRom, PathMode.Ignore, 5).SetEase(Ease.Linear).WaitForCompletion ();
	}


}
