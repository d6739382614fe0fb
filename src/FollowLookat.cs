using UnityEngine;

public class FollowLookat : MonoBehaviour {

	public Transform followObject; 
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Closes 2 * deltaTime of the gap each frame, always facing the world origin.
		transform.position = Vector3.Lerp (transform.position, followObject.position, Time.deltaTime * 2f);
		transform.LookAt (Vector3.zero);
	}
}
