/*
 * Runs the intro. After a three-second wait, looking at an "introstart" object or pressing Space
 * slides the player toward the door over zoomTime seconds. Then looking at the "introdoor" object
 * swings the door open, and looking away lets it close. Once the door is open past 0.66, the
 * sphere fades to white and "abncoaster" loads. The sphere's alpha tracks transitionprogress,
 * which starts at 1, so the scene opens by fading in from white.
 */
using UnityEngine;

public class Introscene : MonoBehaviour {
	private float progress = 0.0f;
	private float doorprogress = 0.0f, transitionprogress = 1.0f;
	public Material fadeSphere;
	bool started, close;
	public Transform player,door;
	public float zoomTime = 3;
	float countdown = 3.0f;
	public AudioSource woosh,impact,squeek;
	// Use this for initialization
	void Start () {
		fadeSphere.color = new Color (1, 1, 1, 1);
		AudioListener.volume = 1;
	}
	
	// Update is called once per frame
	void Update () {
		if (countdown > 0)
			countdown -= Time.deltaTime;
		else if (countdown != 0)
			countdown = 0;
		if (!started) {

			// Gaze is a 30-unit raycast along the player's forward axis. Either gaze or Space
			// starts the zoom, but neither works before the countdown ends.
			if(countdown == 0)
			{
				Vector3 forward = player.TransformDirection(Vector3.forward);
				RaycastHit hit;
				if(Physics.Raycast(player.position,forward,out hit,30.0f))
				{
					if(hit.collider.CompareTag("introstart"))
					{
						started = true;
						woosh.Play();
					}
				}
				if (Input.GetKeyDown (KeyCode.Space)) {
					started = true;
					woosh.Play ();
				}
			}
		} else {
			if (progress < 1.0f)
				progress += Time.deltaTime / zoomTime;
			else if (progress != 1.0f) {
				progress = 1.0f;
				close = true;
				fadeSphere.color = new Color (1, 1, 1, 0);
				impact.Play();
				squeek.Play();
			}
			// SmoothStep eases the move from z = -22.5 to z = -2, so progress 0.5 puts the player
			// at z = -12.25.
			player.transform.position = Vector3.Lerp (new Vector3 (0, 1.5f, -22.5f), new Vector3 (0, 1.5f, -2), Mathf.SmoothStep (0, 1, progress));
		}

		if (close) {
			bool attached = false;
			Vector3 forward = player.TransformDirection(Vector3.forward);
			RaycastHit hit;
			if(Physics.Raycast(player.position,forward,out hit,30.0f))
			{
				if(hit.collider.CompareTag("introdoor"))
				{
					attached = true;
				}
			}
			if(attached){
				squeek.UnPause();
				// Opening takes four seconds and closing two. Reaching 1 clears close, which stops
				// door updates and leaves the door open.
				if(doorprogress < 1.0f)
					doorprogress += Time.deltaTime/4;
				else if (doorprogress != 1.0f) { 
					doorprogress = 1.0f;
					close = false;
					squeek.Stop();
				}
			}
			else{
				if(squeek.isPlaying){
					squeek.Pause();
				}
				   if(doorprogress > 0.0f)
					doorprogress -= Time.deltaTime/2;
				else if(doorprogress != 0.0f)
					doorprogress = 0.0f;
			}
			// Yaw eases from 0 to -75 degrees while the 270-degree tilt stays fixed.
			door.localRotation = Quaternion.Lerp(Quaternion.Euler(270,0,0),Quaternion.Euler(270,-75,0),Mathf.SmoothStep(0,1,doorprogress));
		}

		// Dropping back below 0.66 reverses the three-second fade before the scene loads.
		if (doorprogress > 0.66f) {
			if(transitionprogress < 1.0f)
				transitionprogress += Time.deltaTime/3;
			else if(transitionprogress != 1.0f)
			{
				transitionprogress = 1.0f;
				Application.LoadLevel("abncoaster");		
			}
		}
		else{
			if(transitionprogress > 0.0f)
				transitionprogress -= Time.deltaTime/3;
			else if(transitionprogress != 0.0f)
				transitionprogress = 0.0f;
		}
		Color colour = fadeSphere.color;
		fadeSphere.color = Color.Lerp (new Color (colour.r, colour.g, colour.b, 0), new Color (colour.r, colour.g, colour.b, 1), Mathf.SmoothStep (0, 1, transitionprogress));
	}
}
