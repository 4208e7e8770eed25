/*
 * Crossfades music when the highest state among the OnTriggerChangeMusic children rises, with a
 * full volume of 0.6. State 1 fades to clip 1 at normal pitch and state 2 fades to clip 2 at pitch
 * 0.8.
 */
using UnityEngine;
using System.Collections.Generic;

public class Level05_Master_Music : MonoBehaviour {

	private int currentState =0;
	public List<AudioClip> audioClips =new List<AudioClip>();
	public AudioSource a;
	private bool fadeAudio;
	private AudioSource a2;
	private float maxVolume=.6f;
	// Use this for initialization
	void Start () {
		// audioClips needs entries 0 to 2.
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
			// Starting from 0.6, the outgoing source fades out in about 0.6 seconds.
			a.volume -=Time.deltaTime;
			a2.volume +=Time.deltaTime;
			
			if(a.volume<=0){
				Destroy(a);
				// Sets the final scaled level on the new source, which rose unscaled during the
				// fade.
				a2.volume = maxVolume*PlayerPrefs.GetFloat("musicVolume", 1);
				a=a2;
				a2=null;
				fadeAudio =false;
			}
		}
		
		if(currentState<cs){
			currentState = cs;
			
			fadeAudio =true;
			// A second rise during a fade replaces the incoming source rather than stacking
			// another.
			if(a2 != null)
				Destroy(a2);
			a2 = a.gameObject.AddComponent<AudioSource>();
			if(currentState ==1){
				a2.clip = audioClips[1];
				// The pitch is set explicitly for each state, since each added source is a fresh
				// component.
				a2.pitch = 1f;
			}else if(currentState ==2){
				a2.clip = audioClips[2];
				a2.pitch =.8f;
			}
			
			a2.volume=0;
			a2.loop = true;
			a2.Play();
		}
		
	}
}
