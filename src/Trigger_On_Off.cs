/*
 * Start shows turn_off and hides both turn_on objects, and any collider entering reverses this.
 * Unassigned fields are skipped, and repeated entries give the same result.
 */
using UnityEngine;

public class Trigger_On_Off : MonoBehaviour {
	public GameObject turn_on;
	public GameObject turn_on2;
	public GameObject turn_off;
	
	// Use this for initialization
	void Start () {
		if(turn_on != null)
			turn_on.SetActive(false);
		if(turn_off != null)
			turn_off.SetActive(true);
		if(turn_on2 != null)
			turn_on2.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider c) {
		if(turn_off != null)
			turn_off.SetActive(false);
		if(turn_on != null)
			turn_on.SetActive(true);
		if(turn_on2 != null)
			turn_on2.SetActive(true);
	}
}
