/*
 * Plays the MovieTexture on this object's material, then loads loadLevel when the movie stops or
 * when Back, Power Menu 1 or Select is held. If loadLevel is still "main_menu", the "save"
 * preference picks which main menu variant to load.
 */
using UnityEngine;

public class PlayMovie : MonoBehaviour {
	private MovieTexture movie;
	public string loadLevel = "main_menu";
	// Use this for initialization
	void Start () {
		// The cast throws unless the material's main texture is a MovieTexture.
		movie = (MovieTexture)GetComponent<Renderer>().material.mainTexture ;
		if(!movie.isPlaying){
			movie.Play();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(!movie.isPlaying){
			// Only the default target is replaced; for example, save 3 gives "main_menu3", while
			// 0, a missing key or an out-of-range value keep "main_menu".
			if(loadLevel == "main_menu"){
				if(PlayerPrefs.GetInt("save") == 0){
					loadLevel = "main_menu";
				}else if(PlayerPrefs.GetInt("save") == 1){
					loadLevel = "main_menu1";
				}else if(PlayerPrefs.GetInt("save") == 2){
					loadLevel = "main_menu2";
				}else if(PlayerPrefs.GetInt("save") == 3){
					loadLevel = "main_menu3";
				}else if(PlayerPrefs.GetInt("save") == 4){
					loadLevel = "main_menu4";
				}else if(PlayerPrefs.GetInt("save") == 5){
					loadLevel = "main_menu5";
				}
			}
			
			Application.LoadLevel(loadLevel);
		}
		if(Input.GetButton("Back") || Input.GetButton("Power Menu 1") || Input.GetButton("Select")){
			if(loadLevel == "main_menu"){
				if(PlayerPrefs.GetInt("save") == 0){
					loadLevel = "main_menu";
				}else if(PlayerPrefs.GetInt("save") == 1){
					loadLevel = "main_menu1";
				}else if(PlayerPrefs.GetInt("save") == 2){
					loadLevel = "main_menu2";
				}else if(PlayerPrefs.GetInt("save") == 3){
					loadLevel = "main_menu3";
				}else if(PlayerPrefs.GetInt("save") == 4){
					loadLevel = "main_menu4";
				}else if(PlayerPrefs.GetInt("save") == 5){
					loadLevel = "main_menu5";
				}
			}
			Application.LoadLevel(loadLevel);
		}
	}
}
