using UnityEngine;

public class Trigger_Thought : MonoBehaviour {

	public Material thoughtOn;
	public Material thoughtOff;
	public GameObject thought_bubble;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Any collider entering or leaving swaps the material. Overlapping colliders switch it off on
	/// the first exit.
	/// </summary>
	void OnTriggerEnter(Collider c) {
		thought_bubble.GetComponent<Renderer>().sharedMaterial = thoughtOn;
	}
	
	void OnTriggerExit(Collider c) {
		thought_bubble.GetComponent<Renderer>().sharedMaterial = thoughtOff;
	}
}
