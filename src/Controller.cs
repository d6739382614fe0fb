using UnityEngine;

public class Controller : MonoBehaviour {

	public Transform target;
	public float dampening = 10;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void LateUpdate () {
		// Eases toward the target while keeping only its yaw, so the view never rolls or pitches.
		transform.position = Vector3.Lerp (transform.position, target.position, (Time.deltaTime * dampening));
		transform.eulerAngles = new Vector3(0,target.eulerAngles.y,0);


	}

}
