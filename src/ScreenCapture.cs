/*
 * Saves a numbered screenshot each time Space is pressed.
 */
using UnityEngine;

public class ScreenCapture : MonoBehaviour
{

    private int screennumber;
  
    // Update is called once per frame
    void Update()
    {       
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Factor 6 gives six times the screen resolution, and numbering starts at 0 each run.
            Application.CaptureScreenshot("Screenshot" + screennumber + ".png", 6);
            Debug.Log("done " + screennumber);

            screennumber++;
        }
    }
}
