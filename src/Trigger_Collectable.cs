/*
 * Floats the first child toward random local targets, each axis drawn from -0.5 up to 1, drawing a
 * new target on arrival. Entering the trigger stores 1 under "Collectable" plus whichCollectable,
 * and an already-stored key disables the script at Start.
 */
using UnityEngine;

public class Trigger_Collectable : MonoBehaviour {
	private Transform childO;
	private Vector3 randPosition = Vector3.zero;
	private Vector3 previousPosition = Vector3.zero;
	private float totalTime = 0;
	public float whichCollectable = 0.0F;
	
	private bool running = true;
	
	// Use this for initialization
	void Start () {
		childO = this.transform.GetChild(0);
		if(PlayerPrefs.GetInt("Collectable" + whichCollectable, 0) == 1)
			enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Lerp clamps t at 1, so the child lands exactly on target within half a second, which
		// makes this equal. Both start at zero, so the first frame retargets.
		if (randPosition == previousPosition) {
			if(!running){
				// Disabling takes effect after this frame, which still picks and starts one more
				// target.
				enabled = false;
			}
			randPosition = new Vector3(Random.Range (-0.5F, 1F), Random.Range (-0.5F, 1F), Random.Range (-0.5F, 1F));
			previousPosition = childO.transform.localPosition;
			totalTime = 0F;
		}
		totalTime += Time.deltaTime * 2;
		childO.transform.localPosition = Vector3.Lerp (previousPosition, randPosition, totalTime);
		previousPosition = childO.transform.localPosition;
	}
	
	void OnTriggerEnter(Collider c) {
		
		running = false;
		
		PlayerPrefs.SetInt("Collectable" + whichCollectable, 1);
	}
}
