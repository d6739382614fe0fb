/*
 * Blinks the Light on this object and plays its AudioSource as progress ramps from 0 to 1 and
 * back, each leg taking about speed seconds. Reaching 1 toggles the light, while reaching 0 only
 * plays the sound, so with speed 1 the light changes every two seconds and the sound plays every
 * second.
 */
using UnityEngine;

public class Rookmelder : MonoBehaviour {

    private bool flip = false;
    private bool showlight = false;
    private float progress = 0.0f;
    private Light rookmelder;

    public float speed = 1.0f;


    // Use this for initialization
    void Start () {
        rookmelder = gameObject.GetComponent<Light>();   
    }

    // Update is called once per frame
    void Update () {
        if (!flip) {
            if (progress < 1.0f) {
                progress += Time.deltaTime / speed;
            } else if (progress != 1.0f) {
                progress = 1.0f;
                flip = !flip;
                showlight = !showlight;
                if (gameObject.GetComponent<AudioSource>()) {
                    gameObject.GetComponent<AudioSource>().Play();
                }
            }
        } else {
            if (progress > 0.0f) {
                progress -= Time.deltaTime / speed;
            } else if (progress != 0.0f) {
                progress = 0.0f;
                flip = !flip;
                if (gameObject.GetComponent<AudioSource>()) {
                    gameObject.GetComponent<AudioSource>().Play();
                }
            }
        }  
        rookmelder.enabled = showlight;
    }
}
