/*
 * Cycles the _MainTex texture of the shared material through one of two texture lists every
 * timeLimit seconds. Entering a trigger switches to the second list and leaving it switches back
 * to the first, and each switch restarts at frame 0.
 */
using UnityEngine;
using System.Collections.Generic;
public class Animate_Cycle : MonoBehaviour {
	public int animatePlace;
	private float totalTime;
	public List<Texture2D> animateList =new List<Texture2D>();
	public List<Texture2D> animateList2 =new List<Texture2D>();
	public float timeLimit  = .08f;
	private int whichList =1;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		totalTime+=Time.deltaTime;
		if (totalTime >= timeLimit){
			totalTime=0;
			animatePlace++;
			if(whichList ==1){
				// Wraps before indexing, so animatePlace stays within the active list.
				if(animatePlace >= animateList.Count)
					animatePlace=0;
			
				// sharedMaterial is the material asset itself, so every renderer using it shows
				// the same frame.
				GetComponent<Renderer>().sharedMaterial.SetTexture("_MainTex",animateList[animatePlace]);
			}else if(whichList ==2){
				if(animatePlace >= animateList2.Count)
					animatePlace=0;
			
				GetComponent<Renderer>().sharedMaterial.SetTexture("_MainTex",animateList2[animatePlace]);
			}

		}
	}
	void OnTriggerEnter(Collider c) {		
		whichList = 2;
		animatePlace=0;
	}
	
	void OnTriggerExit(Collider c) {		
		whichList = 1;
		animatePlace=0;
	}
}
