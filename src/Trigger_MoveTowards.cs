using UnityEngine;

public class Trigger_MoveTowards : MonoBehaviour {
	
	private  bool startMoving = false;
	public Transform moveTowardsMe;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(startMoving)
		{
			// Steps are fixed per frame, 0.3 units and 0.15 degrees, not scaled by time.
			transform.position = Vector3.MoveTowards(transform.position, moveTowardsMe.position, 0.3F);
			transform.rotation = Quaternion.RotateTowards(transform.rotation, moveTowardsMe.rotation, 0.15F);
		}
	}
	
	void OnTriggerEnter(Collider c) {
		// Any collider starts the motion, and it never stops.
		startMoving = true;
	} 
}
