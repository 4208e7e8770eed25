using UnityEngine;

public class Initialize_Game : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Ensures the save key exists, defaulting to 0; this is checked every frame.
		if(!PlayerPrefs.HasKey("save"))
			PlayerPrefs.SetInt("save",0);

	}
}
