/*
 * Runs a timeline from scene start. Between 60 and 91 seconds, each source in otherSources grows
 * louder by 0.02 per second and reaches 1.5 units further per second; after 91 seconds, all of
 * them are silenced and stopped.
 */
using UnityEngine;
using System.Collections.Generic;

public class Level02_Master : MonoBehaviour {
	public List<AudioSource> otherSources = new List<AudioSource>();
	private float totalTime;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		totalTime+=Time.deltaTime;

		if(totalTime>=60 && totalTime <=91){
			for(int i=0; i< otherSources.Count; i++){
				otherSources[i].volume+=.02f*Time.deltaTime;
				otherSources[i].maxDistance+=1.5f*Time.deltaTime;
			}
		}else if(totalTime>91){
			for(int i=0; i< otherSources.Count; i++){
				otherSources[i].volume=0;
				otherSources[i].Stop();
			}
		}
		// The cast truncates, so this holds on every frame during seconds 0 to 1, 10 to 11 and so
		// on.
		if((int)totalTime%10 ==0)
		{
			Resources.UnloadUnusedAssets();
		}
	}
}
