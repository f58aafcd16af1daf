/*
 * Sets this object's height each time it is enabled: y is -3.35 in PVP mode and -2.35 otherwise,
 * with x and z kept. The GameController on "/Game" is looked up on the first enable.
 */
using UnityEngine;

public class NightWater : MonoBehaviour 
{
    const float yLandscape = -3.35f;
    const float yPortrait = -2.35f;

    GameController controller;

    private void OnEnable()
    {
        float newY = 0f;

        if (controller == null)
        {
            controller = GameObject.Find("/Game").GetComponent<GameController>();
        }
       

        if (controller.gameMode == GAME_MODE.PVP)
        {
            newY = yLandscape;
        }
        else
        {
            newY = yPortrait;
        }
        transform.localPosition = new Vector3(transform.localPosition.x, newY, transform.localPosition.z);
    }


}
