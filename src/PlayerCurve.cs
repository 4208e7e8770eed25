using UnityEngine;

/// <summary>
/// Works on sharedMaterial, so every renderer using this material changes with it.
/// </summary>
public class PlayerCurve : MonoBehaviour {
	public Texture2D nextTexture = null;
	private Texture2D nextListedTexture = null;
	private Texture2D currentTexture = null;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		Debug.Log(GetComponent<Renderer>().sharedMaterial.GetFloat("_Cutoff2") + " " + Time.deltaTime * 20);
		
		// Assigning nextTexture starts a fade. Cutoff jumps to 1 with the new texture in
		// _MainTex2.
		if (nextListedTexture != nextTexture)
		{
			nextListedTexture = nextTexture;
			
			// start cutoff and set new texture
			GetComponent<Renderer>().sharedMaterial.SetFloat("_Cutoff2", 1);
			GetComponent<Renderer>().sharedMaterial.SetTexture("_MainTex2", nextListedTexture);
		}
		
		// insta-set cutoff to make first one disappear
		if (currentTexture == null && nextListedTexture != null)
		{
			GetComponent<Renderer>().sharedMaterial.SetTexture("_MainTex2", nextListedTexture);
			GetComponent<Renderer>().sharedMaterial.SetFloat("_Cutoff2", 1);
			currentTexture = nextListedTexture;
		}
		
		// fade to new
		GetComponent<Renderer>().sharedMaterial.SetFloat("_Cutoff2",
			Mathf.Max(0.1f, GetComponent<Renderer>().sharedMaterial.GetFloat("_Cutoff2")-Time.deltaTime*20));
		
		// Cutoff falls 20 per second to a floor of 0.1, from 1 in about 0.045 s. Max returns
		// exactly 0.1f, so this equality holds, and the new texture then becomes _MainTex.
		if (GetComponent<Renderer>().sharedMaterial.GetFloat("_Cutoff2") == 0.1f)
		{
			currentTexture = nextListedTexture;
			GetComponent<Renderer>().sharedMaterial.SetTexture("_MainTex", currentTexture);
		}
	}
}
