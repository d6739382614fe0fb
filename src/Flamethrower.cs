/*
 * Keeps the flamethrower object active only while a collider is inside this trigger.
 */
using UnityEngine;

public class Flamethrower : MonoBehaviour {

	public GameObject flamethrower;
	void OnTriggerEnter(Collider other)
	{
		flamethrower.SetActive (true);
	}
	void OnTriggerExit(Collider other)
	{
		flamethrower.SetActive (false);
	}
}
