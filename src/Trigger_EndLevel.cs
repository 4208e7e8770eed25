/*
 * Any collider entering starts a 5-second countdown while easing the main camera toward
 * endLevelCamera. It then stores the best level reached in "save", picks a menu or the loading
 * screen, and loads it. Entry also signals the player and the third-person camera.
 */
using UnityEngine;

public class Trigger_EndLevel : MonoBehaviour {
	
	public bool endLevel = false;
	private float endAt = 5.0f;
	public string loadLevel = "main_menu";
	private float timeToEnd = 0;
	public PlayerMove playerMove;
	public TP_Camera tp_camera;
	public Camera endLevelCamera;
	public int level = 0;
	
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
		if(endLevel)
		{
			timeToEnd += Time.deltaTime;
			
			if(timeToEnd > endAt)
			{
				PlayerPrefs.SetInt("save", Mathf.Max(level,PlayerPrefs.GetInt("save")));
				// The menu reflects best progress, not this level: level 2 with a saved 4 loads
				// "main_menu4".
				level = PlayerPrefs.GetInt("save");
				// Only the default target is remapped; saved values above 5 keep "main_menu".
				if(loadLevel == "main_menu" && PlayerPrefs.GetInt("PlayAll") == 0)
				{
					if(level == 0)
						loadLevel = "main_menu";
					else if(level == 1)
						loadLevel = "main_menu1";
					else if(level == 2)
						loadLevel = "main_menu2";
					else if(level == 3)
						loadLevel = "main_menu3";
					else if(level == 4)
						loadLevel = "main_menu4";
					else if(level == 5)
						loadLevel = "main_menu5";
				}
				else if(loadLevel == "main_menu" && PlayerPrefs.GetInt("PlayAll") == 1)
				{
					// In play-all mode the next level name goes into "loading" for the loading
					// screen to read; the last level goes to its menu instead.
					loadLevel = "loading_screen";
					// Other scene names still go to the loading screen without updating "loading".
					if(Application.loadedLevelName == "level_01")
					{
						PlayerPrefs.SetString("loading","level_02");
					}
					else if(Application.loadedLevelName == "level_02")
					{
						PlayerPrefs.SetString("loading","level_03");
					}
					else if(Application.loadedLevelName == "level_03")
					{
						PlayerPrefs.SetString("loading","level_04");
					}
					else if(Application.loadedLevelName == "level_04")
					{
						PlayerPrefs.SetString("loading","level_05");
					}
					else if(Application.loadedLevelName == "level_05")
					{
						// The last level ends the playthrough in the menu for it.
						loadLevel = "main_menu5";
					}
				}
					
				Application.LoadLevel(loadLevel);
			}
			
			if(endLevelCamera != null)
			{
				// Each frame it closes 0.3*deltaTime of the remaining gap, easing in.
				Camera.main.transform.position = Vector3.Lerp (Camera.main.transform.position, endLevelCamera.transform.position, Time.deltaTime * 0.3F);
				Camera.main.transform.localRotation = Quaternion.Lerp (Camera.main.transform.localRotation, endLevelCamera.transform.localRotation, Time.deltaTime * 1);
			}
		}	
	}
	
	void OnTriggerEnter(Collider c) {
		endLevel = true;
		if(playerMove != null)
			playerMove.endLevel = endLevel;
		// Without an end camera the third-person camera handles the ending; with one, its movement
		// stops so the lerp above controls the view.
		if(tp_camera != null && endLevelCamera == null)
			tp_camera.endLevel = true;
		else if(tp_camera != null && endLevelCamera != null)
			tp_camera.move = false;
	}
}
