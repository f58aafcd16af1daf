/*
 * Drives two fill bars, left and right, that show how charged each side's hit is. Init runs once:
 * it finds the GameController, the bar images under this object and the sibling SingleTap counter,
 * then shows both bars at zero. Fill sets one side's bar either from a 0–1 amount or from a tap
 * count scaled by the controller's tapLimit. SetEmpty hides both bars, zeroes them and resets the
 * tap counter.
 */
using UnityEngine;
using UnityEngine.UI;

public class HitCharger : MonoBehaviour
{
    Image leftContainer;
    Image rightContainer;

    Image leftCharge;
    Image rightCharge;

    GameController controller;
    AI ai;

    TapSingle tapSingle;

    bool initialized;

    public void Init()
    {
        if (initialized)
            return;

        controller = GameObject.Find("/Game").GetComponent<GameController>();
        ai = GameObject.Find("/Game").GetComponent<AI>();

        leftContainer = transform.FindChild("ContainerLeft").GetComponent<Image>();
        leftCharge = leftContainer.transform.FindChild("ChargeLeft").GetComponent<Image>();
        leftCharge.fillAmount = 0f;

        rightContainer = transform.FindChild("ContainerRight").GetComponent<Image>();
        rightCharge = rightContainer.transform.FindChild("ChargeRight").GetComponent<Image>();
        rightCharge.fillAmount = 0f;

        tapSingle = transform.parent.FindChild("SingleTap").GetComponent<TapSingle>();

        ShowBars();

        initialized = true;
    }

    public void ShowBars()
    {
        if (!leftContainer.gameObject.activeSelf)
            leftContainer.gameObject.SetActive(true);

        if (!rightContainer.gameObject.activeSelf)
            rightContainer.gameObject.SetActive(true);
    }

    public void Fill(CHARGESIDE side, float amount)
    {
        if (side == CHARGESIDE.left)
            leftCharge.fillAmount = amount;
        else if (side == CHARGESIDE.right)
            rightCharge.fillAmount = amount;
    }
    /// <summary>
    /// Divides the tap count by controller.tapLimit: with a limit of 10, 4 taps fill 0.4 and 10
    /// taps fill the bar. It also reactivates bars that SetEmpty hid.
    /// </summary>
    public void Fill(CHARGESIDE side, int tapCount)
    {
        if (!leftContainer.gameObject.activeSelf)
            leftContainer.gameObject.SetActive(true);

        if (!rightContainer.gameObject.activeSelf)
            rightContainer.gameObject.SetActive(true);

        if (side == CHARGESIDE.left)
            leftCharge.fillAmount = (float)tapCount / controller.tapLimit;
        else if (side == CHARGESIDE.right)
            rightCharge.fillAmount = (float)tapCount / controller.tapLimit;
    }


    /// <summary>
    /// Does nothing before Init, since the image and tap-counter references are still null until
    /// then.
    /// </summary>
    public void SetEmpty()
    {
        if (initialized)
        {
            leftContainer.gameObject.SetActive(false);
            rightContainer.gameObject.SetActive(false);

            leftCharge.fillAmount = 0f;
            rightCharge.fillAmount = 0f;

            tapSingle.DropCounter();
        }
    }
}
