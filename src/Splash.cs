/*
 * Sequences the intro. Start plays a full-screen movie through a coroutine, and the splash object
 * then shows. After splashLength more seconds, the scene "deur" loads. currentstep counts FlipNext
 * calls, and only steps 0 and 2 do anything.
 */
using UnityEngine;
using System.Collections;

public class Splash : MonoBehaviour {

    private float timer = 0.0f;
    private bool movieDone = false;
    private bool playingMovie = false;
    private int currentstep = 0;

    public GameObject splash;
    public float movieLength = 17.0f;
    public float splashLength = 3.0f;

    void Start() {
        splash.SetActive(false);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Starting the coroutine sets playingMovie before Update first runs, so the splash timer
        // waits for the movie.
        FlipNext();
    }
    // Update is called once per frame
    void Update () {  
        if (!playingMovie) {
            if (timer < 1.0f) {
                timer += Time.deltaTime / splashLength;
            } else if (timer != 1.0f) {
                timer = 0.0f;
                FlipNext();               
            }  
        }  
    }

    void FlipNext() {
        if (currentstep == 0) {
            StartCoroutine(StartMovie());
        } else if (currentstep == 2) {
            Application.LoadLevel("deur");
        }
        currentstep++;
    }

    IEnumerator StartMovie() {
        playingMovie = true;
        yield return new WaitForSeconds(1);
        Handheld.PlayFullScreenMovie("IXDALIX_dorvolor_cardboard_animatie.mp4", Color.black, FullScreenMovieControlMode.Hidden);
        yield return new WaitForSeconds(1);
        splash.SetActive(true);

        // With the default movieLength of 17, this wait and the two one-second waits add up to 18
        // seconds before step 1.
        yield return new WaitForSeconds(movieLength - 1);
        movieDone = true;
        playingMovie = false;
        FlipNext();
    }
}
