/*
 * Crossfades music on rises of the highest OnTriggerChangeMusic state among the children, with a
 * quiet full volume of 0.3. State 1 fades to clip 1, then after 3.1 seconds switches in place to
 * clip 2 as state 2. State 3 fades to clip 3 and then stops it looping.
 */
using UnityEngine;
using System.Collections.Generic;

public class Level03_Master_Music : MonoBehaviour {

	private int currentState =0;
	public List<AudioClip> audioClips =new List<AudioClip>();
	public AudioSource a;
	private bool fadeAudio;
	private AudioSource a2;
	private float totalTime;
	private float maxVolume=.3f;
	// Use this for initialization
	void Start () {
		a.clip = audioClips[0];
		if(PlayerPrefs.HasKey("musicVolume"))
			a.volume = maxVolume*PlayerPrefs.GetFloat("musicVolume");
		
		else
			a.volume = maxVolume;
		a.loop = true;
		// The lowered pitch applies only to this first source; added sources keep the default
		// pitch.
		a.pitch = .92f;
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
				// With maxVolume 0.3, the fade lasts at most about 0.3 seconds, well inside the
				// 3.1-second wait below.
				a2.volume = maxVolume*PlayerPrefs.GetFloat("musicVolume", 1);
				a=a2;
				a2=null;
				fadeAudio =false;
			}
		}
		
		if(currentState ==1){
			totalTime+=Time.deltaTime;
			// By now the fade has finished, so a is the source playing clip 1, and its clip is
			// replaced with clip 2.
			if(totalTime >3.1){
				a.clip = audioClips[2];
				a.Play();	
				currentState = 2;
				totalTime=0;
			}
		}else if(currentState ==3){
			// Applies to the current a on every frame, so once clip 3's source takes over, its
			// looping set below is turned off and it plays through once.
			a.loop = false;
		}
		
		if(currentState<cs){
			currentState = cs;
			
			fadeAudio =true;
			if(a2 != null)
				Destroy(a2);
			// No branch sets a clip for state 2, which is reached by the timer above rather than
			// through this path.
			a2 = a.gameObject.AddComponent<AudioSource>();
			if(currentState ==1)
				a2.clip = audioClips[1];
			else if(currentState ==3)
				a2.clip = audioClips[3];
			
			a2.volume=0;
			a2.loop = true;
			a2.Play();
		}
		
	}
}
