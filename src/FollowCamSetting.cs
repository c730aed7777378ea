using UnityEngine;

public class FollowCamSetting : MonoBehaviour
{

	private Camera ownCamera;
	private Camera mainCamera;

	// Use this for initialization
	void Start () {
		ownCamera = GetComponent<Camera>();
		mainCamera = Camera.main;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		// LateUpdate runs after the main camera has moved this frame, so the copy does not lag a
		// frame behind.
		transform.position = mainCamera.transform.position;
		ownCamera.orthographicSize = mainCamera.orthographicSize;
		
    }
}
