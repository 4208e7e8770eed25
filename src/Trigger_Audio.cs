using UnityEngine;

public class Trigger_Audio : MonoBehaviour {

	public AudioSource audio;
	public AudioClip audio1;
	private bool onTrigger = false;
	private bool done = false;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Volume is re-read every frame. A missing "voiceVolume" key reads as full volume, the pause
		// menu's default.
		audio.volume = PlayerPrefs.GetFloat("voiceVolume", 1);
		if(onTrigger && !audio.isPlaying)
		{
			audio.clip = audio1;
			audio.Play();
			onTrigger = false;
		}
	}
	
	void OnTriggerEnter(Collider c)
	{
		// The clip plays only once. If the source is busy, it is queued and starts from Update
		// when the current clip ends.
		if(!audio.isPlaying && !done)
		{
			audio.clip = audio1;
			audio.Play();
			done = true;
		}
		else if(!done)
		{
			onTrigger = true;
			done = true;
		}
	}
}
