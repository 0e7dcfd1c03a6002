using UnityEngine;

public class BackCameraManager : MonoBehaviour {
	
	private tk2dCamera backCamera;
	// Use this for initialization
	void Start () {
		
		backCamera = GetComponent<tk2dCamera>();
		// The viewport rect is reset to cover the whole screen.
		backCamera.CameraSettings.rect = new Rect(0,0,1.0f,1.0f);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
