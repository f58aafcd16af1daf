/*
 * Forwards a UI click to Integrator to open leaderboards, once they have loaded.
 */
using UnityEngine;

public class LeaderboardBtn : MonoBehaviour
{
    public void OnClick()
    {
        Integrator.Instance.ShowLeaderboards();
    }
}
