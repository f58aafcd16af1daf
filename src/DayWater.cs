/*
 * Each time the object is enabled, moves it to local y -5 for PVP or -3.8 for any other mode,
 * keeping local x and z.
 */
using UnityEngine;

public class DayWater : MonoBehaviour {

	private GameController controller;
	
	private float yLandscape = -5f;
	private float yPortrait = -3.8f;
	
	private void OnEnable(){
		float y = 0f;
		
		// The controller is looked up once and reused on later enables.
		if(controller == null){
			controller = GameObject.Find("/Game").GetComponent<GameController>();			
		}
		
		if(controller.gameMode == GAME_MODE.PVP){
			y = yLandscape;		
		}
		else{
			y = yPortrait;	
		}

		transform.localPosition = new Vector3(transform.localPosition.x, y, transform.localPosition.z);
	}
}
