/*
 * Logs trigger entry and exit by collider name; on entry it also looks up the FPSController
 * object's PlayerController and prints it.
 */
using UnityEngine;

public class SlowInWater : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
    void OnTriggerEnter (Collider coll) {
        PlayerController _myController = GameObject.Find("FPSController").GetComponent<PlayerController>();
        print(_myController);
        print ("in " + coll.name);
        
    }

    void OnTriggerExit (Collider coll) {
        print ("out " + coll.name);

    }
}
