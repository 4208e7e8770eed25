using UnityEngine;

public class Animate_ManyCopiedFrames : MonoBehaviour {
	public float totalTime;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		totalTime+=Time.deltaTime;
		// Every direct child must carry Animate_ManyCopiedFramesChild; all children run from this
		// one clock.
		foreach(Transform child in transform)
		{
			child.GetComponent<Animate_ManyCopiedFramesChild>().AnimationUpdate(totalTime);
		}
	}
}
