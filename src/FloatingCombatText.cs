/*
 * Shows a combat text label and triggers its float-out animation to either side, coloured by game
 * mode and side.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatingCombatText : MonoBehaviour {

	private Animator animator;

	private Text textUI;

	private Color leftColor = Color.green;
	private Color rightColor = Color.red;
	private Color playerColor = Color.white;

	/// <summary>
	/// Each flag is set when its side floats; while set, that side's Float call does nothing, and
	/// SetIdle does not clear it.
	/// </summary>
	public bool leftSent;
	public bool rightSent;

	private GameController controller;

	// Use this for initialization
	void Start () {
		controller = GameObject.Find("/Game").GetComponent<GameController>();

		animator = this.GetComponent<Animator>();
		textUI = transform.FindChild("Text").GetComponent<Text>();
		textUI.text = "";
	}

	public void SetText(string t){
		// Text with a minus sign is replaced by a time string built from 80% of the AI's current
		// delay, e.g. a 0.5 s delay gives 0.4.
		if(t.Contains("-")){
			string miss = controller.AddTextToTime(controller.ai.targetDelay * 0.8f, false);
			textUI.text = miss;
		}
		else{
			textUI.text = t;
		}
	}

	public void FloatLeft(){
		if(!leftSent){
			// PVE uses white on both sides; other modes use green on the left and red on the
			// right.
			if(controller.gameMode == GAME_MODE.PVE){
				textUI.color = playerColor;
			}
			else{
				textUI.color = leftColor;
			}

			animator.SetTrigger("TEXT_DISAPP_LEFT");
			leftSent = true;
		}
	}

	public void FloatRight(){
		if(!rightSent){
			if(controller.gameMode == GAME_MODE.PVE){
				textUI.color = playerColor;
			}
			else{
				textUI.color = rightColor;
			}

			animator.SetTrigger("TEXT_DISAPP_RIGHT");
			rightSent = true;
		}
	}

	public void SetIdle(){
		textUI.text = "";
		animator.SetTrigger("TEXT_IDLE");
	}
}
