using UnityEngine;

public class ParallaxEffect : MonoBehaviour {

	private Transform cameraTransform;

	// Use this for initialization
	void Start () {
		cameraTransform = GameObject.Find("/Main Camera").transform;
	}

	// Update is called once per frame
	void Update () {

		// Moves at half the camera's speed on x and y, keeping its own z, so the layer appears
		// further away.
		transform.position = new Vector3(cameraTransform.position.x/2,cameraTransform.position.y/2,transform.position.z);
	}
}
