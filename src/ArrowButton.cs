/*
 * Tapping one of the four arrow sprites asks the parent selection controller to step one side's
 * character forward or back. Which arrow a button is comes from its object name at Start.
 */
using UnityEngine;

public class ArrowButton : MonoBehaviour
{
	private CharSelectionController selectionController;
	
	private GameController gameController;
	
	[SerializeField]
	private ARROW _arrow = ARROW.undefined;
	
	public ARROW arrow
	{
		get
		{
			return _arrow;
		}
		private set
		{
			_arrow = value;
		}
	}

	void Start ()
	{
		selectionController = transform.parent.GetComponent <CharSelectionController>();
		
		gameController = GameObject.Find ("/Game").GetComponent<GameController>();
		
		// Names other than these four keep the value set in the inspector.
		if (name == "LeftTopButton")
		{
			arrow = ARROW.leftTop;
		}
		else if (name == "LeftBotButton")
		{
			arrow = ARROW.leftBot;
		}
		else if (name == "RightTopButton")
		{
			arrow = ARROW.rightTop;
		}
		else if (name == "RightBotButton")
		{
			arrow = ARROW.rightBot;
		}
	}
	
	void OnMouseDown ()
	{
		selectionController.ArrowClicked (this);
	}
}
