using UnityEngine;

public class OnTriggerChangeMusic : MonoBehaviour {
	public int state;
	public int onTriggerState;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider c) {
		// Any collider entering sets the state; the music master reads the highest state among its
		// children.
		state = onTriggerState;
	}
}
