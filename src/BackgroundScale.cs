/*
 * Each time the object is enabled, scales it in x and y by game mode: 0.5 for PVE and 0.95 for any
 * other mode, keeping z.
 */
using UnityEngine;

public class BackgroundScale : MonoBehaviour {

	private GameController controller;

	private float scalePVE = 0.5f;
	private float scalePVP = 0.95f;

	private void OnEnable(){
		// The controller is looked up only once and reused on later enables.
		if(controller == null){
			controller = GameObject.Find("/Game").GetComponent<GameController>();
		}

		if(controller.gameMode == GAME_MODE.PVE){
			transform.localScale = new Vector3(scalePVE,scalePVE,transform.localScale.z);
		}
		else{
			transform.localScale = new Vector3(scalePVP,scalePVP,transform.localScale.z);
		}
	}
}
