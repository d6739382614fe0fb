/*
 * Shows the room that matches this object's name while a collider stays inside it.
 */
using UnityEngine;

public class Roomtrigger : MonoBehaviour {

    public Roomswitch roomswitch;

    void OnTriggerEnter(Collider other) {
        roomswitch.ToggleOn(name);
    }

    void OnTriggerExit(Collider other) {
        roomswitch.ToggleOff(name);
    }
}
