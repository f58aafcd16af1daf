/*
 * Runs the decoration change sequence between the black fade panel and the K.O. image.
 * StartDecorationChange starts the panel's close animation, and BPAppearComplete then either moves
 * to the next decoration or shows a random K.O. child. KOIAppearComplete starts the panel's open
 * animation, and BPDisappearComplete hides everything and notifies the camera in PVE or the stored
 * trigger otherwise. Each step after the first is started by an animation event from the panel or
 * the image.
 */
using UnityEngine;
using UnityEngine.UI;

public class Decorator : MonoBehaviour
{
	BlackPanel blackPanel;
	KOImage koImage;

	GameController controller;

	AnimTriggerController animTrigger;

	CameraMove cameraMove;

	Image ko_ImageComponent;

	void Start () { 
		blackPanel = transform.FindChild ("BlackPanel").GetComponent <BlackPanel>();
		koImage = transform.FindChild ("KO_Image").GetComponent <KOImage>();
		koImage.Init ();

		controller = GameObject.Find ("/Game").GetComponent<GameController>();

		cameraMove = Camera.main.GetComponent <CameraMove>();

		ko_ImageComponent = koImage.transform.FindChild ("K.O.").GetComponent <Image>();
	}


	public void BPAppearComplete ()
	{
		if (controller.CheckDecorations ())
		{
			for (int i = 0; i < koImage.transform.childCount; i++)
			{
				koImage.transform.GetChild (i).gameObject.SetActive (false);
			}
			
			controller.SetNextDecoration ();
			
			if (koImage == null)
				koImage = transform.FindChild ("KO_Image").GetComponent <KOImage>();
			
			koImage.imageObject.SetActive (true);
		}
		else
		{
			// Random.Range with ints excludes the upper bound, so child 0 is never picked; with
			// four children the result is 1, 2 or 3.
			int rand = Random.Range (1, koImage.transform.childCount);
			
			koImage.transform.GetChild(rand).gameObject.SetActive (true);
			
			controller.IncreaseDecoCount ();
		}

		koImage.gameObject.SetActive (true);
		
		koImage.StartAppearAnim ();
	}

	public void KOIAppearComplete ()
	{
		koImage.StartIdleAnim ();
		blackPanel.StartOpenAnim ();
	}

	public void BPDisappearComplete ()
	{
		blackPanel.StartIdleAnim();
		blackPanel.gameObject.SetActive (false);

		for (int i = 0; i < koImage.transform.childCount; i++)
		{
			koImage.transform.GetChild (i).gameObject.SetActive (false);
		}

		koImage.gameObject.SetActive (false);

		if (controller.gameMode == GAME_MODE.PVE)
		{
			cameraMove.DecorationChangeComplete ();
		}
		else
		{
			animTrigger.DecoratorSequenceCompleted ();
		}
		
		// Cleared so that each sequence uses only the trigger passed to its own
		// StartDecorationChange.
		animTrigger = null;
	}

	public void StartDecorationChange (AnimTriggerController trigger)
	{
		animTrigger = trigger;

		blackPanel.gameObject.SetActive (true);
		Image panelImage = blackPanel.GetComponent <Image>();
		// Alpha starts at zero so the panel begins fully transparent when its close animation
		// starts.
		panelImage.color = new Color (panelImage.color.r, panelImage.color.g, panelImage.color.b, 0f);
		
		blackPanel.StartCloseAnim ();
	}
}
