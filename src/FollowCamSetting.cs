using UnityEngine;

public class FollowCamSetting : MonoBehaviour
{

	private Camera me;
	private Camera main;

	// Use this for initialization
	void Start () {
		me = GetComponent<Camera>();
		main = Camera.main;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		// LateUpdate runs after the main camera has moved this frame, so the copy does not lag a
		// frame behind.
		transform.position = main.transform.position;
		me.orthographicSize = main.orthographicSize;
		
    }
}
