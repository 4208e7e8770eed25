/*
 * Crossfades music on state rises, but the states chain partly on timers measured by totalTime. A
 * trigger reporting 1 counts only once 115 seconds have passed since the scene started. State 1
 * fades to clip 1; 20 seconds later, state 2 fades to clip 2 at pitch 1.05; 66 seconds after that,
 * state 3 fades to clip 3, which plays once.
 */
using UnityEngine;
using System.Collections.Generic;

public class Level04_Master_Music : MonoBehaviour {

	private int currentState =0;
	public List<AudioClip> audioClips =new List<AudioClip>();
	public AudioSource a;
	private bool fadeAudio;
	private AudioSource a2;
	private float totalTime;
	private float maxVolume=.5f;
	// Use this for initialization
	void Start () {
		if(PlayerPrefs.HasKey("musicVolume"))
			a.volume = maxVolume*PlayerPrefs.GetFloat("musicVolume");
		
		else
			a.volume = maxVolume;
		// Volume is set before the clip, and both are ready before Play.
		a.clip = audioClips[0];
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
			a.volume -=Time.deltaTime;
			a2.volume +=Time.deltaTime;
			
			if(a.volume<=0){
				Destroy(a);
				a2.volume = maxVolume*PlayerPrefs.GetFloat("musicVolume", 1);
				a=a2;
				a2=null;
				fadeAudio =false;
			}
		}

		// These checks use totalTime from before this frame's increment.
		if(currentState ==1 && totalTime >20){
			cs =2;
		}else if(currentState ==2 && totalTime >66){
			cs=3;
		}else if(cs==1 && totalTime <115)
			cs =0;

		// Keeps counting through every state; each state change below resets it to 0.
		totalTime +=Time.deltaTime;
		
		if(currentState<cs){
			currentState = cs;
			
			fadeAudio =true;
			if(a2 != null)
				Destroy(a2);
			a2 = a.gameObject.AddComponent<AudioSource>();
			a2.volume=0;
			a2.loop = true;
			if(currentState ==1){
				a2.clip = audioClips[1];
				totalTime =0;
			}else if(currentState ==2){
				a2.clip = audioClips[2];
				totalTime=0;
				a2.pitch = 1.05f;
			}else if(currentState ==3){
				a2.clip = audioClips[3];
				totalTime=0;
				// The last clip does not loop, so the music ends after it.
				a2.loop = false;
			}
			a2.Play();
		}
		
	}
}
