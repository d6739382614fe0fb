/*
 * Shows or hides groups of scene objects by room name, with the rooms and their objects filled in
 * from the inspector. Start hides two named rooms, and triggers switch rooms on and off later.
 */
using UnityEngine;
using System.Collections.Generic;

public class Roomswitch : MonoBehaviour {

    [System.Serializable] 
    public class Room {
        public string name;
        public List<GameObject> objects = new List<GameObject>();
    }

    public List<Room> rooms = new List<Room>();

    void Start () {
        ToggleOff("slaapkamer");
        ToggleOff("keuken");
    }
    
    /// <summary>
    /// Matching is exact and case-sensitive. Every room with that name is affected, and an unknown
    /// name does nothing.
    /// </summary>
    public void ToggleOn(string roomName) {
        foreach(Room room in rooms) {
            if(room.name == roomName) {
                foreach(GameObject arrayObject in room.objects) {
                    arrayObject.SetActive(true);
                }
            }
        }
    }

    public void ToggleOff(string roomName) {
        foreach(Room room in rooms) {
            if(room.name == roomName) {
                foreach(GameObject arrayObject in room.objects) {
                    arrayObject.SetActive(false);
                }
            }
        }
    }
}
