/*
 * Sets the controller's brake flag when any collider enters this trigger.
 */
using UnityEngine;

public class Brake : MonoBehaviour {
	public AnimationController animationcontroller;
	void OnTriggerEnter(Collider other)
	{
		animationcontroller.brake = true;
	}
}
