using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps at most maxLights of its child lights enabled, turning off the ones farthest from the
/// player.
/// </summary>
public class LightController : MonoBehaviour 
{
	public Transform player;
	List<GameObject> allLights = new List<GameObject>();
	List<GameObject> lightsTurnedOff = new List<GameObject>();
	public int maxLights = 4;

	void Start () 
	{
		// Lights are gathered once, so lights added later are never managed.
		GetLights (transform);
	}

	//Get the scenes current lights.
	void GetLights (Transform trans)
	{
		if (	trans.gameObject.GetComponent<Light>()		) 
			allLights.Add(trans.gameObject);

		foreach ( Transform child in trans ) 
			GetLights (child);	
	}

	//Reset all lights at the start of every frame
	void Update () 
	{
		// Lights dimmed in the previous LateUpdate come back on here, so each frame's choice
		// starts from all lights.
		foreach(GameObject light in lightsTurnedOff)
		{
			light.GetComponent<Light>().enabled = true;
		}
		lightsTurnedOff.Clear();
	}

	//Turn off lights every lateUpdate
	void LateUpdate()
	{
		List<GameObject> onscreenLights = new List<GameObject>();
		
		//Check each light to see if it is active in the hierarchy.
		foreach(GameObject light in allLights)
		{
			if(light.activeInHierarchy)
				onscreenLights.Add (light);
		}
		
		//Find the furthest away light and turn it off until there are only "maxLights" left.
		for(int j = onscreenLights.Count; j > maxLights; j--)
		{
			// Each pass removes the farthest remaining light, e.g. seven active with maxLights 4
			// turns off three.
			int index = 0;
			float furthest = 0;
			for(int i = 0; i < onscreenLights.Count; i++)
			{		
				if(Vector3.Distance (player.position,onscreenLights[i].transform.position) > furthest)
				{
					furthest = Vector3.Distance (player.position,onscreenLights[i].transform.position);
					index = i;
				}
			}
			lightsTurnedOff.Add (onscreenLights[index]);
			onscreenLights[index].GetComponent<Light>().enabled = false;
			onscreenLights.RemoveAt(index);
		}
	}


}
