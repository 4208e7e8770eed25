using UnityEngine;

public class RotateLocal : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Turns 30 degrees per second about local Y, a full turn every 12 seconds.
		transform.Rotate(new Vector3(0,Time.deltaTime*30,0));
	}
}
