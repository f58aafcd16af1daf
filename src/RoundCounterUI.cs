/*
 * Shows the round indicator, a RoundImage plus one child of RoundNumber per round, and fits its
 * RectTransform to the screen's aspect ratio and the controller's game mode. OnEnable runs Init,
 * which caches the children, the RectTransform and the GameController found at /Game, so
 * SetRoundNumber depends on the object having been enabled. SetRoundNumber hides every digit,
 * refits the layout, then shows the image and the one digit for the given round.
 */
using UnityEngine;

public class RoundCounterUI : MonoBehaviour
{
    /// <summary>
    /// Indexed by round minus one: child i of RoundNumber, in hierarchy order, stands for round i +
    /// 1.
    /// </summary>
    private GameObject[] roundNumbers;
    private GameObject roundImage;
    private RectTransform rectTransform;
    /// <summary>
    /// Widths and x positions per aspect ratio; the portrait ratios are read in PVE and the
    /// landscape ones in PVP. posX_16x9 and posX_16x10 have no initializer, so they hold 0.
    /// </summary>
    private float width_9x16 = 460f;
	private float width_10x16 = 380f;
	private float width_3x4 = 280f;
	private float width_4x5 = 260f;
	private float width_2x3 = 320f;
	private float posX_9x16 = 45f;
	private float posX_10x16 = 30f;
	private float posX_3x4 = 20f;
	private float posX_4x5 = 15f;
	private float width_16x9 = 240f;
	private float width_16x10 = 260f;
	private float width_4x3 = 280f;
	private float width_5x4 = 280f;
	private float width_3x2 = 320f;
	private float posX_16x9;
	private float posX_16x10;
	private float posX_4x3 = 5f;
	private float posX_5x4 = 10f;

    private int cashedDigits;

    private GameController controller;

    public void Init()
    {
        Transform rNum = transform.FindChild("RoundNumber");
        roundNumbers = new GameObject[rNum.childCount];
        roundImage = transform.FindChild("RoundImage").gameObject;
        rectTransform = GetComponent<RectTransform>();

        for (int i = 0; i < rNum.childCount; i++) {
            roundNumbers [i] = rNum.GetChild (i).gameObject;
        }
        controller = GameObject.Find ("/Game").GetComponent<GameController> ();
    }

    public void DropDigits()
    {
        roundImage.SetActive (false);
        for (int i = 0; i < roundNumbers.Length; i++) {
            roundNumbers [i].SetActive (false);
        }
    }

    /// <summary>
    /// number is 1-based and must lie in 1..roundNumbers.Length, or the array index throws; round 3
    /// activates child index 2.
    /// </summary>
    public void SetRoundNumber(int number)
    {
        DropDigits ();
        SetSizeDelta ();
        roundImage.SetActive (true);
        roundNumbers [number - 1].SetActive (true);
    }


    private void SetSizeDelta ()
    {
        // Width over height, so portrait screens give values under 1: 1080x1920 gives 0.5625,
        // which matches 9/16 within the 0.01 tolerance.
        float ratio = (float)Screen.width / Screen.height;
        // A ratio that matches none of the branches, or a mode other than PVE or PVP, leaves size
        // and position as they were.
        if (controller.gameMode == GAME_MODE.PVE) {
            if (Mathf.Abs (ratio - 9f / 16f) <= 0.01f) {
                // In PVE the sizeDelta y is -38, which makes the rect 38 units shorter than its
                // anchor span; PVP uses 0. Only x of localPosition is replaced, and y and z are
                // kept.
                rectTransform.sizeDelta = new Vector2 (width_9x16, -38f);
				rectTransform.localPosition = new Vector3 (posX_9x16, rectTransform.localPosition.y, rectTransform.localPosition.z);
			} else if (Mathf.Abs (ratio - 10f / 16f) <= 0.01f) {
                rectTransform.sizeDelta = new Vector2 (width_10x16, -38f);
				rectTransform.localPosition = new Vector3 (posX_10x16, rectTransform.localPosition.y, rectTransform.localPosition.z);
			} else if (Mathf.Abs (ratio - 3f / 4f) <= 0.01f) {
                rectTransform.sizeDelta = new Vector2 (width_3x4, -38f);
				rectTransform.localPosition = new Vector3 (posX_3x4, rectTransform.localPosition.y, rectTransform.localPosition.z);
			} else if (Mathf.Abs (ratio - 4f / 5f) <= 0.01f) {
                rectTransform.sizeDelta = new Vector2 (width_4x5, -38f);
				rectTransform.localPosition = new Vector3 (posX_4x5, rectTransform.localPosition.y, rectTransform.localPosition.z);
			} else if (Mathf.Abs (ratio - 2f / 3f) <= 0.01f) {
                // This branch positions with posX_3x4, so that one field moves both the 3:4 and
                // the 2:3 layouts.
                rectTransform.sizeDelta = new Vector2 (width_2x3, -38f);
				rectTransform.localPosition = new Vector3 (posX_3x4, rectTransform.localPosition.y, rectTransform.localPosition.z);
			}
		} else if (controller.gameMode == GAME_MODE.PVP) {
            if (Mathf.Abs (ratio - 16f / 9f) <= 0.01f) {
                rectTransform.sizeDelta = new Vector2 (width_16x9, 0f);
				rectTransform.localPosition = new Vector3 (posX_16x9, rectTransform.localPosition.y, rectTransform.localPosition.z);
			} else if (Mathf.Abs (ratio - 16f / 10f) <= 0.01f) {
                rectTransform.sizeDelta = new Vector2 (width_16x10, 0f);
				rectTransform.localPosition = new Vector3 (posX_16x10, rectTransform.localPosition.y, rectTransform.localPosition.z);
			} else if (Mathf.Abs (ratio - 4f / 3f) <= 0.01f) {
                rectTransform.sizeDelta = new Vector2 (width_4x3, 0f);
				rectTransform.localPosition = new Vector3 (posX_4x3, rectTransform.localPosition.y, rectTransform.localPosition.z);
			} else if (Mathf.Abs (ratio - 5f / 4f) <= 0.01f) {
                rectTransform.sizeDelta = new Vector2 (width_5x4, 0f);
				rectTransform.localPosition = new Vector3 (posX_5x4, rectTransform.localPosition.y, rectTransform.localPosition.z);
			} else if (Mathf.Abs (ratio - 3f / 2f) <= 0.01f) {
                rectTransform.sizeDelta = new Vector2 (width_3x2, 0f);
				// This branch positions with posX_4x3, so that one field moves both the 4:3 and
				// the 3:2 layouts.
				rectTransform.localPosition = new Vector3 (posX_4x3, rectTransform.localPosition.y, rectTransform.localPosition.z);
			}
		}
	}

    void OnEnable()
    {
        Init ();
    }
}
