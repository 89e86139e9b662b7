/*
 * When enabled, copies this object's distance and height to the RCCCarCamera on the main camera,
 * if that camera has one.
 */
using UnityEngine;

public class RCCCarCameraConfig : MonoBehaviour {

	public float distance = 10f;
	public float height = 5f;

	private void Start () {
	}
	
	private void OnEnable () {

		Camera mainCam = Camera.main;

		if (mainCam == null)
			return;

		if (mainCam.GetComponent<RCCCarCamera>()) {
			mainCam.GetComponent<RCCCarCamera>().distance = distance;
			mainCam.GetComponent<RCCCarCamera>().height = height;
		}
	}

}
