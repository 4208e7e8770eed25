using UnityEngine;

public class Shadow_Activate : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Read every frame so a settings change applies at once. A missing key reads as 0, which
		// disables the projector.
		if(PlayerPrefs.GetInt("shadow") == 1)
		{
			GetComponent<Projector>().enabled = true;
		}
		else
		{
			GetComponent<Projector>().enabled = false;
		}
	}
}
