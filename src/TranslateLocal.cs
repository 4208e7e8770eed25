using UnityEngine;

/// <summary>
/// Sways along local Z between -1 and 1, one cycle every 2π seconds, and holds X at 0.
/// </summary>
public class TranslateLocal : MonoBehaviour {
	
	private float totalTime = 0;
	private static int s = 0;
	private int s1;
	
	// Use this for initialization
	void Start () {
		// Each instance takes the next value of the shared counter as its phase, so objects sway
		// out of step.
		s1 = s;
		s++;
	}
	
	// Update is called once per frame
	void Update () {
		totalTime += Time.deltaTime;
		transform.localPosition = new Vector3(0,transform.localPosition.y,Mathf.Sin(totalTime+s1));
	}
}
