/*
 * Plays the mList materials once, one every 0.08 seconds, while turning toward the main camera,
 * then destroys its own game object after the last frame.
 */
using UnityEngine;
using System.Collections.Generic;
public class Animation_Destroy : MonoBehaviour {
	public List<Material> mList =new List<Material>();
	private int index;
	private float totalTime;

	// Use this for initialization
	void Start () {
		// Shows frame 0 immediately, so mList needs at least one material.
		GetComponent<Renderer>().sharedMaterial = mList[index];
	}
	
	// Update is called once per frame
	void Update () {
		totalTime+=Time.deltaTime;
		transform.LookAt(Camera.main.transform.position);
		if (totalTime > .08f){
			totalTime=0;
			index++;
			if(index<mList.Count)
				GetComponent<Renderer>().sharedMaterial = mList[index];
			else{
				Destroy(gameObject);
			}
		}
	}
}
