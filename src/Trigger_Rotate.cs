/*
 * After entry with rotateMe assigned, it rotates rotateMe at rotateTo degrees per second for about
 * half a second, so (0,180,0) turns roughly 90 degrees.
 */
using UnityEngine;

public class Trigger_Rotate : MonoBehaviour {

	public GameObject rotateMe;
	public Vector3 rotateTo = Vector3.zero;
	private bool rotateNow = false;
	private double totalTime = 0;
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(rotateNow)
		{
			totalTime += Time.deltaTime;
			if (totalTime < 0.5)
				rotateMe.transform.Rotate(rotateTo * Time.deltaTime);
		}
	}
	
	void OnTriggerEnter(Collider c) {
		if (rotateMe != null)
			rotateNow = true;
	}
}
