/*
 * Drives the level music from the highest state reported by the OnTriggerChangeMusic children, so
 * every child needs that component. When the state rises, a second AudioSource is added on a's
 * object with the new clip; it fades in while a fades out, then replaces a. State 1 also moves on
 * to clip 2 by itself after about 12.2 seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class Level01_Master_Music : MonoBehaviour {

	private int currentState =0;
	public List<AudioClip> audioClips =new List<AudioClip>();
	public AudioSource a;
	private bool fadeAudio;
	private AudioSource a2;
	private float totalTime;
	private float maxVolume =.7f;
	// Use this for initialization
	void Start () {
		// audioClips is read at indexes 0 to 3.
		a.clip = audioClips[0];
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
			// Fades at one volume unit per second, so a source at 0.7 reaches 0 in about 0.7
			// seconds.
			a.volume -=Time.deltaTime;
			a2.volume +=Time.deltaTime;
			
			if(a.volume<=0){
				Destroy(a);
				// During the fade a2 rose without the musicVolume scaling, so its final level is
				// set here.
				a2.volume = maxVolume*PlayerPrefs.GetFloat("musicVolume", 1);
				a=a2;
				a2=null;
				fadeAudio =false;
			}
		}
		
		if(currentState ==1){
			totalTime+=Time.deltaTime;
			// Switches the clip on a in place with no crossfade and sets the state straight to 2.
			if(totalTime >12.2){
				a.clip = audioClips[2];
				a.Play();	
				currentState = 2;
				totalTime=0;
			}
		}
		
		// The state only ever rises, so triggers reporting a lower value are ignored.
		if(currentState<cs){
			currentState = cs;
			
			fadeAudio =true;
			// A rise during a fade discards the half-faded source and starts a new one at volume
			// 0.
			if(a2 != null)
				Destroy(a2);
			a2 = a.gameObject.AddComponent<AudioSource>();
			if(currentState ==1)
				a2.clip = audioClips[1];
			else if(currentState==2)
				a2.clip = audioClips[2];
			else if(currentState==3)
				a2.clip = audioClips[3];
			
			a2.volume=0;
			a2.loop = true;
			a2.Play();
		}
		
	}
}
