/*
 * Plays clips from listOfAudio on the attached AudioSource, leaving a silent gap of
 * timeBetweenAudio seconds between them, either in random order or in list order. The gap timer
 * runs only while nothing is playing, and it pauses once a linked Trigger_EndLevel reports
 * endLevel.
 */
using UnityEngine;
using System.Collections.Generic;

public class Audio_PlayRandom : MonoBehaviour {
	private float totalTime;
	public List<AudioClip> listOfAudio =new List<AudioClip>();
	public float timeBetweenAudio = 20;
	private int listOfAudioCounter;
	public bool repeat;
	public bool random;
	public AudioSource a;
	public Trigger_EndLevel tEnd;
	// Use this for initialization
	void Start () {
		a = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
	
		
		// Volume follows the voiceVolume preference every frame, defaulting to 1.
		a.volume = PlayerPrefs.GetFloat("voiceVolume", 1);
		if(!a.isPlaying){
			if(tEnd != null && !tEnd.endLevel)
				totalTime += Time.deltaTime;
			else if(tEnd == null)
				totalTime += Time.deltaTime;

			if(totalTime>timeBetweenAudio){
				totalTime=0;
				if(random){
					int r = Random.Range(0,listOfAudio.Count);
					if(listOfAudio.Count>0){
						a.clip = listOfAudio[r];
						a.Play();
					}
					// Without repeat, the played clip is removed so random picks do not recur, and
					// playback ends once the list is empty.
					if(!repeat)
						listOfAudio.Remove(a.clip);
				}else{
					if(listOfAudioCounter<listOfAudio.Count){
						a.clip = listOfAudio[listOfAudioCounter];
						a.Play();
					}
					listOfAudioCounter++;
					// In list order without repeat, the counter keeps growing past the end, so no
					// further clip plays.
					if(repeat && listOfAudioCounter >=listOfAudio.Count)
						listOfAudioCounter = 0;
				}
			}
		}else
			totalTime =0;
	}
}
