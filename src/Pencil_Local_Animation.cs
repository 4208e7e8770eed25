/*
 * Makes the local position and tilt wander between random targets. Whenever the object is within
 * 0.1 of both the target position and the target angles, it picks a new x/z position and new x/z
 * angles, then lerps toward them over 0.2 s. Start sets the targets equal to the current pose, so
 * the first frame picks a target at once.
 */
using UnityEngine;

public class Pencil_Local_Animation : MonoBehaviour {
	private float totalTime;
	private Vector3 startPosition = Vector3.zero;
	private Vector3 endPosition = Vector3.zero;
	private Vector3 startEuler = Vector3.zero;
	private Vector3 endEuler = Vector3.zero;
	// Use this for initialization
	void Start () {
		startPosition = transform.localPosition;
		endPosition = transform.localPosition;
		startEuler = transform.localEulerAngles;
		endEuler = transform.localEulerAngles;
	}
	
	// Update is called once per frame
	void Update () {
		totalTime += Time.deltaTime;
		// Maps angles above 180 to negatives, so a lerp from 350 (−10) to 5 turns 15 degrees
		// rather than 345.
		Vector3 currentEuler = new Vector3(transform.localEulerAngles.x>180?transform.localEulerAngles.x-360:transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z>180?transform.localEulerAngles.z-360:transform.localEulerAngles.z);
		transform.localEulerAngles = currentEuler;
		if(Vector3.Distance(transform.localPosition, endPosition) < 0.1 && Vector3.Distance(currentEuler, endEuler) < 0.1){
			totalTime = 0;
			startPosition = transform.localPosition;
			startEuler = currentEuler;
			// Integer Random.Range excludes its maximum, so positions are −2, −1, 0 or 1 and
			// angles run from −10 to 9.
			endPosition = new Vector3(Random.Range(-2, 2), startPosition.y, Random.Range(-2, 2));
			endEuler = new Vector3(Random.Range(-10, 10), startEuler.y, Random.Range(-10, 10));
		}else{
			// Multiplying by 5 completes the move in 0.2 s.
			transform.localPosition = Vector3.Lerp(startPosition, endPosition, Mathf.Min(totalTime*5, 1));
			transform.localEulerAngles = Vector3.Lerp(startEuler, endEuler, Mathf.Min(totalTime*5, 1));
		}
	}
}
