/*
 * Advances a texture frame under an external clock: AnimationUpdate receives a running total time
 * and turns it into the time elapsed since the previous call. Once updateFrameTime has passed, it
 * swaps _MainTex.
 */
using UnityEngine;
using System.Collections.Generic;

public class Animate_ManyCopiedFramesChild : MonoBehaviour {
	public List<Texture2D> animateList =new List<Texture2D>();
	public float updateFrameTime;
	public int animatePlace;
	private float lastTime;
	private float totalTime;
	// Use this for initialization
	void Start () {
		// Reading material gives this renderer its own instance, so the later
		// sharedMaterial.SetTexture changes only this object.
		Material newMat = GetComponent<Renderer>().material;
GetComponent<Renderer>().material = newMat;
	}
	
	public void AnimationUpdate(float t)
	{
		totalTime+=(t-lastTime);
		lastTime = t;
		if(totalTime>=updateFrameTime)
		{
			totalTime=0;
			animatePlace++;
		
			if(animatePlace >= animateList.Count)
				animatePlace=0;
			
			GetComponent<Renderer>().sharedMaterial.SetTexture("_MainTex",animateList[animatePlace]);
		}
	}
}
