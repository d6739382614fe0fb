/*
 * Computes a speed each frame and feeds it to the "Take 001" animation, the cart sound and a white
 * screen fade. Update runs a fade-in, then a ramp up to minimumspeed, then slope and friction. The
 * brake flag, set by Brake, slows the cart, fades to white and loads "ending".
 */
using UnityEngine;

public class AnimationController : MonoBehaviour {

	public float speed,minimumspeed = 0.25f, friction = 0.05f, acceleration = 0.1f,brakespeed = 1f;
	public Transform cart;
	float speedup = 0;
	public Material fadeMaterial;
	public GameObject fadeObject;
	public AudioSource cartSound;
	public bool brake;
	float startCountdown = 1;

	// Use this for initialization
	void Start () {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		cartSound.volume = 0;
	}
	
	// Update is called once per frame
	void Update () {

		if (brake) {
			speed = Mathf.Lerp (speed,  0, Time.deltaTime * brakespeed);
			fadeObject.SetActive(true);
			// startCountdown climbs from 0 to 1 over about one second, and the exact-1 check makes
			// the scene load run only once.
			if(startCountdown < 1) startCountdown += Time.deltaTime;
			else if(startCountdown != 1)
			{
				startCountdown = 1;
				Application.LoadLevel("ending");
			}
			
		} else {
			// startCountdown falls from 1 to 0 over about three seconds, and speed is left
			// untouched until it reaches exactly 0.
			if(startCountdown > 0) startCountdown -= Time.deltaTime/3;
			else if(startCountdown !=0)
			{
				startCountdown = 0;
				fadeObject.SetActive(false);
			}

			else if(speedup < 1) {
				speedup += Time.deltaTime/2;
				speed = Mathf.Lerp(0,minimumspeed,speedup);
			}
			else if(speedup != 1) 
			{
				speedup = 1;
				speed = Mathf.Lerp(0,minimumspeed,speedup);
			}
			else {
				// Tilt is measured from 270 degrees and scaled by acceleration. For example, x =
				// 280 gives upDown = 1, so speed rises by 1 per second, or falls by 0.5 per second
				// when z is above 180.
				float upDown = cart.localEulerAngles.x - 270;
				upDown *= acceleration;
				if (cart.localEulerAngles.z > 180)
						speed -= Time.deltaTime * (upDown * 0.5f);
				else
						speed += Time.deltaTime * upDown;
				speed -= Time.deltaTime * friction;
				if (speed < minimumspeed)
						speed = minimumspeed;
			}
		}

		cartSound.volume = Mathf.Lerp (cartSound.volume,speed*2,Time.deltaTime);
		cartSound.pitch = 0.75f + (speed/3);
		// A startCountdown of 1 is opaque white and 0 is clear.
		fadeMaterial.color = Color.Lerp (new Color(1,1,1,0),new Color(1,1,1,1),Mathf.SmoothStep(0,1,startCountdown));
		AudioListener.volume = 1.0f - startCountdown;

	}

	void LateUpdate()
	{
		GetComponent<Animation>()["Take 001"].speed = speed; // sets speed
	}
}
