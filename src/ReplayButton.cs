using UnityEngine;

public class ReplayButton : MonoBehaviour
{
	GameController controller;

	// Use this for initialization
	void Start ()
	{
		controller = GameObject.Find ("/Game").GetComponent<GameController>();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

    //==============| OnClick |=============
    public void OnClick()
    {
		// An interstitial ad is requested before the match restarts.
		Singleton<Advertisement>.Instance.ShowAdInterstitial ();

		controller.PlayAgain ();
    }
}
