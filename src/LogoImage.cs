using UnityEngine;

public class LogoImage : MonoBehaviour 
{
	private RectTransform rTransform;

	private float scaleWide = 1.1f;
	private float scaleNarrow = 1.25f;

	// Use this for initialization
	void Start () 
	{
		rTransform = GetComponent <RectTransform>();
		
		// Width divided by height; about 0.5625 (9:16) or 0.625 (10:16) gives the larger scale,
		// with a tolerance of 0.01.
		float x = (float)Screen.width/Screen.height;
		
		if (Mathf.Abs(x-0.5625f) <= 0.01f || Mathf.Abs(x-0.625f) <= 0.01f)
		{
			rTransform.localScale = new Vector3 (scaleNarrow, scaleNarrow, scaleNarrow);
		}
		else
		{
			rTransform.localScale = new Vector3 (scaleWide, scaleWide, scaleWide);
		}
	}
	
	void Update ()
	{
	}
}
