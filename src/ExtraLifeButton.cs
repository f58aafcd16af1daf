/*
 * Tapping this starts the rewarded extra life video through the advertisement singleton.
 */
using UnityEngine;

public class ExtraLifeButton : MonoBehaviour 
{
	//==============| OnClick |=============
	public void OnClick ()
	{
		Singleton<Advertisement>.Instance.AdColonyShowRewardedExtraLifeVideo ();
	}
}
