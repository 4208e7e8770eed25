/*
 * Each frame it sums the attached AudioSource's spectrum and, every 0.08 s, advances a three-step
 * mouth cycle on this renderer's main texture. A sum whose magnitude exceeds 0.01 uses entries 3–5
 * of the chosen mouth list, otherwise entries 0–2. Start picks one of four lists. If
 * changeAnimation is set, that choice is re-rolled every 5 seconds and shown first as a transition
 * texture.
 */
using UnityEngine;
using System.Collections.Generic;

public class TalkingAnimation : MonoBehaviour {
	
	private	AudioSource audioSource;
	public AudioClip soundClip;
	public List<Texture2D> mouths00 = new List<Texture2D>();
	public List<Texture2D> mouths01 = new List<Texture2D>();
	public List<Texture2D> mouths02 = new List<Texture2D>();
	public List<Texture2D> mouths03 = new List<Texture2D>();
	public List<Texture2D> mouthsTransitions= new List<Texture2D>();
	private bool paused = false;
	Random r = new Random();
	
	void Start()
	{
		audioSource = GetComponent<AudioSource>();
		whichAnimation = Random.Range(0, 4);
	}
	
	//min and max frequency
	float fLow = 200;
	float fHigh = 800;
	float audioTime = 0;
	float audioTime2 = 0;
	
	float totalTime = 0;
	float totalTime2 = 0;
	int whichAnimation = 0;
	int animationCounter = 0;
	
	public bool changeAnimation = false;
	
	void Update () 
	{
		//get the data
		float[] spectrum = audioSource.GetSpectrumData(64, 0, FFTWindow.BlackmanHarris);
		
		//get all freq
		float total = 0;
		// Bin 0 is skipped.
		for (int i = 1; i < 64; i++) 
		{
			total += spectrum[i];
		}
		
		//inverte o valor
		total = -total;
		
		
		UpdateTalking(total);
	}
	
	void UpdateTalking (float total)
	{
		totalTime += Time.deltaTime;
		totalTime2 += Time.deltaTime;
		
		if (totalTime2 > 5 && changeAnimation)
		{
			// The integer Range excludes 4, giving 0–3, so mouthsTransitions needs at least four
			// entries.
			whichAnimation = Random.Range(0, 4);
			
			GetComponent<Renderer>().material.SetTexture("_MainTex", mouthsTransitions[whichAnimation]);
			
			totalTime2 = 0;
			// Resetting totalTime keeps the transition texture up for at least 0.08 s.
			totalTime = 0;
		}
		
		if (totalTime > 0.08)
		{
			totalTime = 0;
			animationCounter++;
			// Starting from 0, the cycle goes 1, 2, 0, 1, and so on.
			if (animationCounter >= 3)
				animationCounter = 0;
			
			// Each mouth list needs at least six entries for the +3 offset.
			if (total > 0.01f || total < -0.01f)
			{
				if (whichAnimation == 0)
					GetComponent<Renderer>().material.SetTexture("_MainTex",mouths00[animationCounter + 3]);
				else if (whichAnimation == 1)
					GetComponent<Renderer>().material.SetTexture("_MainTex",mouths01[animationCounter + 3]);
				else if (whichAnimation == 2)
					GetComponent<Renderer>().material.SetTexture("_MainTex",mouths02[animationCounter + 3]);
				else if (whichAnimation == 3)
					GetComponent<Renderer>().material.SetTexture("_MainTex",mouths03[animationCounter + 3]);
				
			}
			else
			{
				if (whichAnimation == 0)
					GetComponent<Renderer>().material.SetTexture("_MainTex",mouths00[animationCounter]);
				else if (whichAnimation == 1)
					GetComponent<Renderer>().material.SetTexture("_MainTex",mouths01[animationCounter]);
				else if (whichAnimation == 2)
					GetComponent<Renderer>().material.SetTexture("_MainTex",mouths02[animationCounter]);
				else if (whichAnimation == 3)
					GetComponent<Renderer>().material.SetTexture("_MainTex",mouths03[animationCounter]);
			}
		}
		
	}
}
