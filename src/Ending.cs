/*
 * Fades an overlay from clear to opaque white over two seconds, holds it for timer seconds, fades
 * it clear again over one second, then loads "deur".
 */
using UnityEngine;

public class Ending : MonoBehaviour {
	public Material endMaterial;
	public float fadeVal = 1, timer = 5;
	// Use this for initialization
	void Start () {
		endMaterial.color = new Color (1,1,1,0);
	}
	
	// Update is called once per frame
	void Update () {
		if (timer > 0) {
			if (fadeVal > 0)
				fadeVal -= Time.deltaTime / 2;
			else if (fadeVal != 0)
				fadeVal = 0;
			else
				timer -= Time.deltaTime;
		} else {
			if(timer != 0)
				timer = 0;
			else if (fadeVal < 1)
					fadeVal += Time.deltaTime;
			else if (fadeVal != 1) {
				fadeVal = 1;
				Application.LoadLevel ("deur");
			}
		}
		// fadeVal 1 gives alpha 0 and fadeVal 0 gives alpha 1.
		endMaterial.color = Color.Lerp(new Color(1,1,1,1),new Color(1,1,1,0),Mathf.Lerp (0,1,fadeVal));
	}
}
