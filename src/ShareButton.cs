/*
 * Forwards a UI click to Integrator, which opens the Android share intent.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShareButton : MonoBehaviour
{
    public void OnClick()
    {
        Integrator.Instance.Share();
    }
}
