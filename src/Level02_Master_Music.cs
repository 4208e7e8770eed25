/*
 * Crossfades music whenever the highest state among the OnTriggerChangeMusic children rises, with
 * a full volume of 1. The first source plays whatever clip it was given, and only state 1 picks a
 * new clip, audioClips[1].
 */
using UnityEngine;
using System.Collections.Generic;

public class Level02_Master_Music : MonoBehaviour {

	private int currentState =0;
	public List<AudioClip> audioClips =new List<AudioClip>();
	public AudioSource a;
	private bool fadeAudio;
	private AudioSource a2;
	private float maxVolume =1f;
	// Use this for initialization
	void Start () {
	
		// A stored musicVolume scales the level; without one, full volume is used.
		if(PlayerPrefs.HasKey("musicVolume"))
			a.volume = maxVolume*PlayerPrefs.GetFloat("musicVolume");
		
		else
			a.volume = maxVolume;
		a.Play();
	}
	
	// Update is called once per frame
	void Update () {
		int cs =0;
		foreach(Transform child in transform){
			if(cs<child.GetComponent<OnTriggerChangeMusic>().state){
				cs = child.GetComponent<OnTriggerChangeMusic>().state;
			}
		}
		
		if (fadeAudio) {
			// Starting from 1, the outgoing source is silent after about one second.
			a.volume -=Time.deltaTime;
			a2.volume +=Time.deltaTime;
			
			if(a.volume<=0){
				Destroy(a);
				// Restores the scaled level, since a2 rose unscaled during the fade.
				a2.volume = maxVolume*PlayerPrefs.GetFloat("musicVolume", 1);
				a=a2;
				a2=null;
				fadeAudio =false;
			}
		}
		
		if(currentState<cs){
			currentState = cs;
			
			fadeAudio =true;
			if(a2 != null)
				Destroy(a2);
			a2 = a.gameObject.AddComponent<AudioSource>();
	
			// For states other than 1, no clip is set on a2.
			if(currentState==1)
				a2.clip = audioClips[1];
			
			a2.volume=0;
			a2.loop = true;
			a2.Play();
		}
		
	}
}
