/*
 * Runs a pause and settings menu whose entries are TextMesh objects under one shared parent, which
 * slides between its starting position and a point 20 units to the left. Start loads the saved
 * settings from PlayerPrefs, writes them back and enables the camera that matches the controls
 * setting. While the menu is open, Update moves the highlight with vertical input and changes the
 * highlighted setting with horizontal input. After each change it calls UpdateSettings, which
 * recolours the entries, refreshes their value labels and saves every setting. totalTime acts both
 * as a 0.2 s repeat delay for input and as the slide factor.
 */
using UnityEngine;
using System.Collections.Generic;

public class PauseMenuManager : MonoBehaviour {
	/// <summary>
	/// True slides the menu in and accepts navigation; false slides it away and only listens for
	/// Back.
	/// </summary>
	public bool active_menu = false;
	/// <summary>
	/// Seconds since the last accepted input. Resetting it limits repeats to one per 0.2 s and
	/// restarts the slide interpolation.
	/// </summary>
	private float totalTime = 0;
	/// <summary>
	/// Entry 0 resumes, entries 1 to 8 are settings whose first child shows the value, and entry 9
	/// loads a main menu. UpdateSettings reads entries 1 to 8, so the list needs at least nine
	/// entries.
	/// </summary>
	public List<GameObject> menu_items = new List<GameObject>();
	public Camera controlsCamera;
	public Camera controls2Camera;
	private int index = 0;
	private bool shadow = true;
	/// <summary>
	/// Holds either 1 or -1; both horizontal directions negate it.
	/// </summary>
	private int cameraX = 1;
	private int cameraY = 1;
	/// <summary>
	/// Steps by 0.1 within 0.1 to 1; the two volumes step within 0 to 1.
	/// </summary>
	private float cameraMove = 0.5f;
	private float cameraZoom = 0.5f;
	private float voiceVolume = 1;
	private float musicVolume = 1;
	/// <summary>
	/// 0 turns both control cameras off, 1 enables controlsCamera and 2 enables controls2Camera.
	/// </summary>
	private int controls = 1;
	
	private Vector3 goToPosition = Vector3.zero;
	private Vector3 activePosition = Vector3.zero;
	private Vector3 awayPosition = Vector3.zero;
	// Use this for initialization
	void Start () {
		index = 0;
		// All entries share this parent, so its position in the scene is the on-screen position.
		activePosition = menu_items[0].transform.parent.transform.position;
		awayPosition = activePosition - new Vector3(20, 0, 0);
		
		// Shadow is stored as 1 or -1; any stored value other than 1 reads as false.
		if(PlayerPrefs.HasKey("shadow")){
			if(PlayerPrefs.GetInt("shadow") == 1){
				shadow = true;
			}else{
				shadow = false;
			}
		}
		if(PlayerPrefs.HasKey("cameraX")){
			cameraX = PlayerPrefs.GetInt("cameraX");
		}
		if(PlayerPrefs.HasKey("cameraY")){
			cameraY = PlayerPrefs.GetInt("cameraY");
		}
		if(PlayerPrefs.HasKey("cameraMove")){
			cameraMove = PlayerPrefs.GetFloat("cameraMove");
		}
		if(PlayerPrefs.HasKey("cameraZoom")){
			cameraZoom = PlayerPrefs.GetFloat("cameraZoom");
		}
		if(PlayerPrefs.HasKey("voiceVolume")){
			voiceVolume = PlayerPrefs.GetFloat("voiceVolume");
		}
		if(PlayerPrefs.HasKey("musicVolume")){
			musicVolume = PlayerPrefs.GetFloat("musicVolume");
		}
		if(PlayerPrefs.HasKey("controls")){
			controls = PlayerPrefs.GetInt("controls");
		}
		
		
		
		// Writing the values back means every key exists, even on a first run with defaults.
		if(shadow){
			PlayerPrefs.SetInt("shadow", 1);
		}else{
			PlayerPrefs.SetInt("shadow", -1);
		}
		PlayerPrefs.SetInt("cameraX", cameraX);
		PlayerPrefs.SetInt("cameraY", cameraY);
		PlayerPrefs.SetFloat("cameraMove", cameraMove);
		PlayerPrefs.SetFloat("cameraZoom", cameraZoom);
		PlayerPrefs.SetFloat("voiceVolume", voiceVolume);
		PlayerPrefs.SetFloat("musicVolume", musicVolume);
		PlayerPrefs.SetInt("controls", controls);
		// At most one camera ends up enabled; controls 0 disables both.
		if(controls == 1){
			controlsCamera.GetComponent<Camera>().enabled = true;
		}else{
			controlsCamera.GetComponent<Camera>().enabled = false;
		}
		if(controls == 2){
			controls2Camera.GetComponent<Camera>().enabled = true;
		}else{
			controls2Camera.GetComponent<Camera>().enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		totalTime += Time.deltaTime;
		if(active_menu == true){
			// Lerp clamps its factor at 1, so the parent reaches activePosition once totalTime
			// hits 0.25 s. Each accepted input resets totalTime, which makes the slide factor
			// start small again.
			menu_items[0].transform.parent.transform.position = Vector3.Lerp(menu_items[0].transform.parent.transform.position, activePosition, totalTime * 4);
			// Up moves the highlight to the previous entry and wraps from 0 to the last one.
			if(Input.GetAxis("Vertical") > 0 && totalTime > 0.2f){
				totalTime = 0;
				if(index > 0){
					index -= 1;
				}else{
					index = menu_items.Count-1;
				}
				UpdateSettings();
			}else if(Input.GetAxis("Vertical") < 0 && totalTime > 0.2f){
				totalTime = 0;
				if(index < menu_items.Count-1){
					index += 1;
				}else{
					index = 0;
				}
				UpdateSettings();
			}else if(Input.GetAxis("Horizontal") < 0 && totalTime > 0.2f){
				totalTime = 0;
				if(index == 1){
					shadow = !shadow;
				}else if(index == 2){
					cameraX = -cameraX;
				}else if(index == 3){
					cameraY = -cameraY;
				}else if(index == 4){
					// For example, 0.5 becomes 0.4; the floor of 0.1 keeps the value above zero.
					cameraMove = Mathf.Max(0.1f, cameraMove-0.1f);
				}else if(index == 5){
					cameraZoom = Mathf.Max(0.1f, cameraZoom-0.1f);
				}else if(index == 6){
					voiceVolume = Mathf.Max(0, voiceVolume-0.1f);
				}else if(index == 7){
					musicVolume = Mathf.Max(0, musicVolume-0.1f);
				}else if(index == 8){
					// Clamped to 0 to 2, so pressing left at 0 keeps it off.
					controls = Mathf.Max(0, controls-1);
					if(controls == 1){
						controlsCamera.GetComponent<Camera>().enabled = true;
					}else{
						controlsCamera.GetComponent<Camera>().enabled = false;
					}
					if(controls == 2){
						controls2Camera.GetComponent<Camera>().enabled = true;
					}else{
						controls2Camera.GetComponent<Camera>().enabled = false;
					}
				}
				UpdateSettings();
			}else if(Input.GetAxis("Horizontal") > 0 && totalTime > 0.2f){
				totalTime = 0;
				// Toggles and sign flips behave the same in both directions; only the numeric
				// entries step upward here.
				if(index == 1){
					shadow = !shadow;
				}else if(index == 2){
					cameraX = -cameraX;
				}else if(index == 3){
					cameraY = -cameraY;
				}else if(index == 4){
					cameraMove = Mathf.Min(1, cameraMove+0.1f);
				}else if(index == 5){
					cameraZoom = Mathf.Min(1, cameraZoom+0.1f);
				}else if(index == 6){
					voiceVolume = Mathf.Min(1, voiceVolume+0.1f);
				}else if(index == 7){
					musicVolume = Mathf.Min(1, musicVolume+0.1f);
				}else if(index == 8){
					controls = Mathf.Min(2, controls+1);
					if(controls == 1){
						controlsCamera.GetComponent<Camera>().enabled = true;
					}else{
						controlsCamera.GetComponent<Camera>().enabled = false;
					}
					if(controls == 2){
						controls2Camera.GetComponent<Camera>().enabled = true;
					}else{
						controls2Camera.GetComponent<Camera>().enabled = false;
					}
				}
				UpdateSettings();
			}
			
			// Resetting the timer stops the same held press from reopening the menu in the closed
			// branch within 0.2 s.
			if(Input.GetButton("Back") && totalTime > 0.2f){
				totalTime = 0;
				active_menu = false;
			}
			// Select has no timer check, so it acts on every frame it is held.
			if(Input.GetButton("Select")){
				if(index == 0){
					active_menu = false;
				}else if(index == 9){
					// A missing "save" key reads as 0, and any value outside 0 to 5 keeps
					// "main_menu"; for example, 2 loads "main_menu2".
					int to_load = PlayerPrefs.GetInt("save");
					string levelName = "main_menu";
					if(to_load == 0){
						levelName = "main_menu";
					}else if(to_load == 1){
						levelName = "main_menu1";
					}else if(to_load == 2){
						levelName = "main_menu2";
					}else if(to_load == 3){
						levelName = "main_menu3";
					}else if(to_load == 4){
						levelName = "main_menu4";
					}else if(to_load == 5){
						levelName = "main_menu5";
					}
					Application.LoadLevel(levelName);
				}
			}
		}else{
			// The highlight returns to entry 0 whenever the menu is closed, so reopening always
			// starts at the top.
			index = 0;
			menu_items[0].transform.parent.transform.position = Vector3.Lerp(menu_items[0].transform.parent.transform.position, awayPosition, totalTime * 4);
			if(Input.GetButton("Back") && totalTime > 0.2f){
				totalTime = 0;
				active_menu = true;
				// Refreshes the highlight and labels as the menu opens.
				UpdateSettings();
			}
		}
	}
	
	/// <summary>
	/// Recursively sets Renderer.enabled on every descendant of g, so each descendant must have a
	/// Renderer.
	/// </summary>
	void EnableRendererInChildren(GameObject g, bool active){
		foreach(Transform t in g.transform){
			t.GetComponent<Renderer>().enabled = active;
			EnableRendererInChildren(t.gameObject, active);
		}
	}
	
	void UpdateSettings(){
		foreach(GameObject g in menu_items){
			g.GetComponent<TextMesh>().color = Color.black;
		}
		// Every entry is drawn black first, so only the highlighted entry is green.
		menu_items[index].GetComponent<TextMesh>().color = Color.green;
		for(int i = 1; i < 9; i += 1){
			GameObject g = menu_items[i].transform.GetChild(0).gameObject;
			if(i == 1){
				// Concatenating a bool gives "True" or "False".
				g.GetComponent<TextMesh>().text = "" + shadow;
			}else if(i == 2){
				g.GetComponent<TextMesh>().text = "" + cameraX;
			}else if(i == 3){
				g.GetComponent<TextMesh>().text = "" + cameraY;
			}else if(i == 4){
				g.GetComponent<TextMesh>().text = "" + cameraMove.ToString("0.0");
			}else if(i == 5){
				g.GetComponent<TextMesh>().text = "" + cameraZoom.ToString("0.0");
			}else if(i == 6){
				g.GetComponent<TextMesh>().text = "" + voiceVolume.ToString("0.0");
			}else if(i == 7){
				g.GetComponent<TextMesh>().text = "" + musicVolume.ToString("0.0");
			}else if(i == 8){
				if(controls == 0){
					g.GetComponent<TextMesh>().text = "off";
				}else if(controls == 1){
					g.GetComponent<TextMesh>().text = "GUI 1";
				}else if(controls == 2){
					g.GetComponent<TextMesh>().text = "GUI 2";
				}
			}
		}
		if(shadow){
			PlayerPrefs.SetInt("shadow", 1);
		}else{
			PlayerPrefs.SetInt("shadow", -1);
		}
		PlayerPrefs.SetInt("cameraX", cameraX);
		PlayerPrefs.SetInt("cameraY", cameraY);
		PlayerPrefs.SetFloat("cameraMove", cameraMove);
		PlayerPrefs.SetFloat("cameraZoom", cameraZoom);
		PlayerPrefs.SetFloat("voiceVolume", voiceVolume);
		PlayerPrefs.SetFloat("musicVolume", musicVolume);
		PlayerPrefs.SetInt("controls", controls);
	}
}
