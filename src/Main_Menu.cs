/*
 * Runs the 3D title menu as a state machine keyed on the static currentState, which
 * Main_Menu_Submenu writes when the player picks an entry. Each frame hides every overlay object,
 * then handles one state. Screen states glide Camera.main from originalPosition to that state's
 * camera, and only after it arrives do they pass input to that screen's Main_Menu_Submenu. Overlay
 * states (Controls, Credits, Gallery, Script, Music, ResetSave) show one object, page through
 * material lists on a shared timer, and return to Options. Play states write the "PlayAll" and
 * "loading" PlayerPrefs keys before loading a scene, while the music block swaps the AudioSource
 * clip whenever the track index changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class Main_Menu : MonoBehaviour {

    /// <summary>
    /// Only the transform positions of these cameras are read; Camera.main is moved onto them
    /// rather than the cameras being switched.
    /// </summary>
    public Camera TitleCamera, MenuCamera, Level1Camera, Level2Camera, Level3Camera, Level4Camera, Level5Camera, OptionsCamera;
    /// <summary>
    /// When non-null, the Title, Menu, Level and Options objects must carry a Main_Menu_Submenu;
    /// the rest are overlays shown and hidden with SetActive.
    /// </summary>
    public GameObject TitleObject, MenuObject, Level1Object, Level2Object, Level3Object, Level4Object, Level5Object, OptionsObject, ControlsObject, CreditsObject, GalleryObject, ScriptObject, MusicObject, ResetObject;

    /// <summary>
    /// Play states and Quit act within a single frame, by loading a scene, quitting or redirecting;
    /// every other state is a screen that persists across frames until input changes it.
    /// </summary>
    public enum MenuState { Title, Menu, Level1, Level2, Level3, Level4, Level5, Options, PlayLevel1, PlayLevel2, PlayLevel3, PlayLevel4, PlayLevel5, Quit, Controls, Credits, Gallery, Script, Music, ResetSave , PlayAll};

    /// <summary>
    /// Static so that Main_Menu_Submenu can assign it directly; this is the only route by which a
    /// menu choice reaches Update.
    /// </summary>
    public static MenuState currentState;
    /// <summary>
    /// Copied into currentState in Start, so the inspector decides whether the scene opens on Title
    /// or on another screen.
    /// </summary>
    public MenuState startMenuState;

    /// <summary>
    /// Start point of the current camera glide; each branch resets it to the camera's position on
    /// arrival, so the next glide starts from where the camera stopped.
    /// </summary>
    Vector3 originalPosition = Vector3.zero;

    float speed = 2.0f;
    /// <summary>
    /// Lerp fraction for the glide, raised each frame and reset to 0 on arrival; Vector3.Lerp
    /// clamps it to 1, so the camera lands exactly on the target.
    /// </summary>
    float animationTime = 0.0f;

    public bool demo = false;
    /// <summary>
    /// Pages from index 25 onward are locked behind collectables, which is why unlockGallery needs
    /// at least gallery.Count - 25 entries.
    /// </summary>
    public List<Material> gallery = new List<Material>();
    public List<Material> unlockGallery = new List<Material>();
    public List<Material> script = new List<Material>();
    public List<Material> music = new List<Material>();
    /// <summary>
    /// Indexed in step with the music pages, plus index 4, which plays outside the Music screen;
    /// the list therefore needs at least five clips.
    /// </summary>
    public List<AudioClip> musicClips = new List<AudioClip>();
    int galleryIndex = 0;
    int scriptIndex = 0;
    /// <summary>
    /// Holds 4 whenever the Music screen is not showing; the Music branch reads that value as the
    /// sign of a fresh entry.
    /// </summary>
    int musicIndex = 0;
    /// <summary>
    /// The clip index currently loaded in the AudioSource; a mismatch with musicIndex triggers a
    /// clip swap and Play.
    /// </summary>
    int musicClipIndex = 0;
    /// <summary>
    /// Shared input debounce for all overlay screens, reset to 0 on leaving each one, so every
    /// screen starts its wait from zero.
    /// </summary>
    float galleryTimer;

    /// <summary>
    /// Set while a key is held after the 0.5 s wait; the screen closes on the first later frame the
    /// key is up, so a held Select is gone before the Options submenu reads it.
    /// </summary>
    bool backToOptions = false;

    // Use this for initialization
    void Start ()
    {
        // Frees the cursor so that the submenus' mouse raycasts can pick entries.
        Screen.lockCursor = false;
        currentState = startMenuState;		        
        // The camera's starting spot becomes the origin of the first glide.
        originalPosition = Camera.main.transform.position;
        ControlsObject.SetActive(false);
        CreditsObject.SetActive(false);
        GalleryObject.SetActive(false);
        ResetObject.SetActive(false);
        // Matches the value 4 that musicIndex takes outside the Music screen, so the first Update
        // sees no change and does not reassign or restart the AudioSource.
        musicClipIndex = 4;
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Every overlay is hidden each frame, and only the current state's branch turns its own
        // overlay back on, so at most one shows at a time.
        ControlsObject.SetActive(false);
        CreditsObject.SetActive(false);
        GalleryObject.SetActive(false);
        ScriptObject.SetActive(false);
        MusicObject.SetActive(false);
        ResetObject.SetActive(false);

        // Each screen branch follows the same pattern: glide until the camera reaches its camera's
        // position, then reset the glide and run that screen's submenu.
        if (currentState == MenuState.Title)
        {
            //Smooth transition
            if (Camera.main.transform.position != TitleCamera.transform.position)
            {
                // Step size scales with sin(animationTime·π), floored at 0.01 so the glide can
                // leave 0; at 60 fps with speed 2 the first step is 0.0167·0.01·2 ≈ 0.0003, and
                // near t = 0.5 it is about 0.033 per frame, giving an ease-in.
                animationTime += Time.deltaTime * Mathf.Max(Mathf.Sin(animationTime * 3.14f), 0.01f) * speed;                
                Camera.main.transform.position = Vector3.Lerp(originalPosition, TitleCamera.transform.position, animationTime);
            }
            else
            {
                // Reset on every arrived frame, so a state change made by the submenu glides from
                // the current spot with a fresh fraction.
                animationTime = 0;
                originalPosition = Camera.main.transform.position;  
                if (TitleObject != null)
                    TitleObject.GetComponent<Main_Menu_Submenu>().UpdateMenu();
                // Input.anyKey also counts mouse buttons, so any press leaves the title screen.
                if (Input.anyKey)
                {                    
                    currentState = MenuState.Menu;
                    animationTime = 0;
                    originalPosition = Camera.main.transform.position;
                }
            }
        }
        else if (currentState == MenuState.Menu)
        {
            //Smooth transition
            if (Camera.main.transform.position != MenuCamera.transform.position)
            {
                animationTime += Time.deltaTime * Mathf.Max(Mathf.Sin(animationTime * 3.14f), 0.01f) * speed;
                Camera.main.transform.position = Vector3.Lerp(originalPosition , MenuCamera.transform.position, animationTime);
            }
            else
            {
                animationTime = 0;
                originalPosition = Camera.main.transform.position;
                // The submenu only reads input once the glide is complete, so no entry can be
                // chosen while the camera is moving.
                if (MenuObject != null)
                    MenuObject.GetComponent<Main_Menu_Submenu>().UpdateMenu();
            }         
        }
        else if (currentState == MenuState.Options)
        {
            //Smooth transition
            if (Camera.main.transform.position != OptionsCamera.transform.position)
            {
                animationTime += Time.deltaTime * Mathf.Max(Mathf.Sin(animationTime * 3.14f), 0.01f) * speed;
                Camera.main.transform.position = Vector3.Lerp(originalPosition, OptionsCamera.transform.position, animationTime);
            }
            else
            {
                animationTime = 0;
                originalPosition = Camera.main.transform.position;
                if (OptionsObject != null)
                    OptionsObject.GetComponent<Main_Menu_Submenu>().UpdateMenu();
            }
        }
        else if (currentState == MenuState.Level1)
        {
            //Smooth transition
            if (Camera.main.transform.position != Level1Camera.transform.position)
            {
                // Same eased glide as the title screen, aimed at this level's camera.
                animationTime += Time.deltaTime * Mathf.Max(Mathf.Sin(animationTime * 3.14f),0.01f) * speed;
                Camera.main.transform.position = Vector3.Lerp(originalPosition, Level1Camera.transform.position, animationTime);
            }
            else
            {
                animationTime = 0;
                originalPosition = Camera.main.transform.position;
                if (Level1Object != null)
                    Level1Object.GetComponent<Main_Menu_Submenu>().UpdateMenu();
            }  
        }
        else if (currentState == MenuState.Level2)
        {
            //Smooth transition
            if (Camera.main.transform.position != Level2Camera.transform.position)
            {
                animationTime += Time.deltaTime * Mathf.Max(Mathf.Sin(animationTime * 3.14f), 0.01f) * speed;
                Camera.main.transform.position = Vector3.Lerp(originalPosition, Level2Camera.transform.position, animationTime);
            }
            else
            {
                animationTime = 0;
                originalPosition = Camera.main.transform.position;
                if (Level2Object != null)
                    Level2Object.GetComponent<Main_Menu_Submenu>().UpdateMenu();
            }
        }
        else if (currentState == MenuState.Level3)
        {
            //Smooth transition
            if (Camera.main.transform.position != Level3Camera.transform.position)
            {
                animationTime += Time.deltaTime * Mathf.Max(Mathf.Sin(animationTime * 3.14f), 0.01f) * speed;
                Camera.main.transform.position = Vector3.Lerp(originalPosition, Level3Camera.transform.position, animationTime);
            }
            else
            {
                animationTime = 0;
                originalPosition = Camera.main.transform.position;
                if (Level3Object != null)
                    Level3Object.GetComponent<Main_Menu_Submenu>().UpdateMenu();
            }
        }
        else if (currentState == MenuState.Level4)
        {
            //Smooth transition
            if (Camera.main.transform.position != Level4Camera.transform.position)
            {
                animationTime += Time.deltaTime * Mathf.Max(Mathf.Sin(animationTime * 3.14f), 0.01f) * speed;
                Camera.main.transform.position = Vector3.Lerp(originalPosition, Level4Camera.transform.position, animationTime);
            }
            else
            {
                animationTime = 0;
                originalPosition = Camera.main.transform.position;
                if (Level4Object != null)
                    Level4Object.GetComponent<Main_Menu_Submenu>().UpdateMenu();
            }
        }
        else if (currentState == MenuState.Level5)
        {
            //Smooth transition
            if (Camera.main.transform.position != Level5Camera.transform.position)
            {
                animationTime += Time.deltaTime * Mathf.Max(Mathf.Sin(animationTime * 3.14f), 0.01f) * speed;
                Camera.main.transform.position = Vector3.Lerp(originalPosition, Level5Camera.transform.position, animationTime);
            }
            else
            {
                animationTime = 0;
                originalPosition = Camera.main.transform.position;
                if (Level5Object != null)
                    Level5Object.GetComponent<Main_Menu_Submenu>().UpdateMenu();
            }
        }
        else if (currentState == MenuState.Controls)
        {
            // The camera stays where it was, so closing this overlay returns to Options without
            // any glide.
            ControlsObject.SetActive(true);
            galleryTimer += Time.deltaTime;
            // The 0.5 s wait keeps the key that opened this screen from also closing it.
            if (Input.anyKey && galleryTimer > 0.5f)
            {
                backToOptions = true;
            }
            else if (backToOptions)
            {
                // Reached on the first frame after the closing key is released.
                backToOptions = false;
                currentState = MenuState.Options;
                galleryTimer = 0;
            }
        }
        else if (currentState == MenuState.Credits)
        {
            CreditsObject.SetActive(true);
            galleryTimer += Time.deltaTime;
            if (Input.anyKey && galleryTimer > 0.5f)
            {
                backToOptions = true;
            }
            else if (backToOptions)
            {
                backToOptions = false;
                currentState = MenuState.Options;
                galleryTimer = 0;
            }
        }
        else if (currentState == MenuState.Gallery)
        {
            GalleryObject.SetActive(true);
            galleryTimer += Time.deltaTime;
            // Right or down pages forward at most once every 0.25 s; this check comes before the
            // anyKey branch, so an axis press pages instead of closing the screen.
            if ((Input.GetAxis("Horizontal") > 0 || Input.GetAxis("Vertical") < 0) && galleryTimer > 0.25f)
            {
                galleryTimer = 0;
                // Paging stops at the last page rather than wrapping around.
                if (galleryIndex < (gallery.Count - 1))
                {
                    galleryIndex += 1;
                    // Pages below 25 always show; from 25 on, page i needs Collectable(i − 25) to
                    // be nonzero, for example page 27 checks Collectable2 and shows
                    // unlockGallery[2] while that value is 0.
                    if (galleryIndex < 25 || PlayerPrefs.GetInt("Collectable" + (galleryIndex - 25), 0) != 0)
                    {
                        GalleryObject.GetComponent<Renderer>().sharedMaterial = gallery[galleryIndex];
                    }
                    else
                    {
                        // The placeholder page shown for a collectable that is still locked.
                        GalleryObject.GetComponent<Renderer>().sharedMaterial = unlockGallery[galleryIndex - 25];
                    }
                }
            }
            else if ((Input.GetAxis("Horizontal") < 0 || Input.GetAxis("Vertical") > 0) && galleryTimer > 0.25f)
            {
                galleryTimer = 0;
                // Paging back stops at page 0; galleryIndex keeps its value between visits to this
                // screen.
                if (galleryIndex > 0)
                {
                    galleryIndex -= 1;
                    if (galleryIndex < 25 || PlayerPrefs.GetInt("Collectable" + (galleryIndex - 25), 0) != 0)
                    {
                        GalleryObject.GetComponent<Renderer>().sharedMaterial = gallery[galleryIndex];
                    }
                    else
                    {
                        GalleryObject.GetComponent<Renderer>().sharedMaterial = unlockGallery[galleryIndex - 25];
                    }
                }
            }
            else if (Input.anyKey && galleryTimer > 0.5f)
            {
                backToOptions = true;
            }
            else if (backToOptions)
            {
                backToOptions = false;
                currentState = MenuState.Options;
                galleryTimer = 0;
            }
        }
        else if (currentState == MenuState.Script)
        {
            ScriptObject.SetActive(true);
            galleryTimer += Time.deltaTime;
            // Same paging as the gallery, with no locked pages.
            if ((Input.GetAxis("Horizontal") > 0 || Input.GetAxis("Vertical") < 0) && galleryTimer > 0.25f)
            {
                galleryTimer = 0;
                if (scriptIndex < (script.Count - 1))
                {
                    scriptIndex += 1;
                    ScriptObject.GetComponent<Renderer>().sharedMaterial = script[scriptIndex];
                }
            }
            else if ((Input.GetAxis("Horizontal") < 0 || Input.GetAxis("Vertical") > 0) && galleryTimer > 0.25f)
            {
                galleryTimer = 0;
                if (scriptIndex > 0)
                {
                    scriptIndex -= 1;
                    ScriptObject.GetComponent<Renderer>().sharedMaterial = script[scriptIndex];
                }
            }
            else if (Input.anyKey && galleryTimer > 0.5f)
            {
                backToOptions = true;
            }
            else if (backToOptions)
            {
                backToOptions = false;
                currentState = MenuState.Options;
                galleryTimer = 0;
            }
        }
        else if (currentState == MenuState.Music)
        {
            MusicObject.SetActive(true);
            galleryTimer += Time.deltaTime;
            // Index 4 is the value set when leaving this screen, so on entering it is turned back
            // to the first track and its page.
            if (musicIndex == 4)
            {
                musicIndex = 0;
                MusicObject.GetComponent<Renderer>().sharedMaterial = music[musicIndex];
            }
            // Paging here changes musicIndex, and the check at the end of this branch turns that
            // change into a new clip.
            if ((Input.GetAxis("Horizontal") > 0 || Input.GetAxis("Vertical") < 0) && galleryTimer > 0.25f)
            {
                galleryTimer = 0;
                if (musicIndex < (music.Count - 1))
                {
                    musicIndex += 1;
                    MusicObject.GetComponent<Renderer>().sharedMaterial = music[musicIndex];
                        
                }
            }
            else if ((Input.GetAxis("Horizontal") < 0 || Input.GetAxis("Vertical") > 0) && galleryTimer > 0.25f)
            {
                galleryTimer = 0;
                if (musicIndex > 0)
                {
                    musicIndex -= 1;
                    MusicObject.GetComponent<Renderer>().sharedMaterial = music[musicIndex];
                }
            }
            else if (Input.anyKey && galleryTimer > 0.5f)
            {
                backToOptions = true;
            }
            else if (backToOptions)
            {
                backToOptions = false;
                currentState = MenuState.Options;
                galleryTimer = 0;
            }

            // A page change swaps the clip and restarts playback, so each music page plays
            // musicClips at the same index.
            if (musicClipIndex != musicIndex)
            {
                musicClipIndex = musicIndex;
                GetComponent<AudioSource>().clip = musicClips[musicClipIndex];
                GetComponent<AudioSource>().Play();
            }
        }
        else if (currentState == MenuState.ResetSave)
        {
            ResetObject.SetActive(true);
            galleryTimer += Time.deltaTime;
            // Select wipes progress and reloads the intro scene, while Back returns to Options
            // without any change; both wait 0.5 s so the Select that opened this screen is not
            // taken as a confirmation.
            if (Input.GetButton("Select") && galleryTimer > 0.5f)
            {
                PlayerPrefs.SetInt("save", 0);
                // Twenty-five keys, Collectable0 to Collectable24, which are the ones that unlock
                // gallery pages 25 and up.
                for (int i = 0; i < 25; i++)
                {
                    PlayerPrefs.SetInt("Collectable" + i, 0);
                }
                Application.LoadLevel("intro");
                
                galleryTimer = 0;
            }
            else if (Input.GetButton("Back") && galleryTimer > 0.5f)
            {
                currentState = MenuState.Options;
                galleryTimer = 0;
            }
        }
        else if (currentState == MenuState.PlayLevel1)
        {
            // Switching to Menu first means later frames do not repeat the load before the scene
            // changes.
            currentState = MenuState.Menu;
            // Level 1 is the only level routed through opening_cutscene; the others go to
            // loading_screen, with "loading" naming the level in every case.
            PlayerPrefs.SetInt("PlayAll", 0);
            PlayerPrefs.SetString("loading", "level_01");
            Application.LoadLevel("opening_cutscene");
        }
        else if (currentState == MenuState.PlayLevel2)
        {
            // Level N opens when save ≥ N − 1, so save = 2 opens levels 2 and 3 but not 4;
            // otherwise, and in the demo, the state drops back to the level's screen.
            if (PlayerPrefs.GetInt("save") >= 1 && demo == false)
            {
                currentState = MenuState.Menu;
                PlayerPrefs.SetInt("PlayAll", 0);
                PlayerPrefs.SetString("loading", "level_02");
                Application.LoadLevel("loading_screen");
            }
            else
            {
                currentState = MenuState.Level2;
            }
        }
        else if (currentState == MenuState.PlayLevel3)
        {
            if (PlayerPrefs.GetInt("save") >= 2 && demo == false)
            {
                currentState = MenuState.Menu;
                PlayerPrefs.SetInt("PlayAll", 0);
                PlayerPrefs.SetString("loading", "level_03");
                Application.LoadLevel("loading_screen");
            }
            else
            {
                currentState = MenuState.Level3;
            }
        }
        else if (currentState == MenuState.PlayLevel4)
        {
            if (PlayerPrefs.GetInt("save") >= 3 && demo == false)
            {
                currentState = MenuState.Menu;
                PlayerPrefs.SetInt("PlayAll", 0);
                PlayerPrefs.SetString("loading", "level_04");
                Application.LoadLevel("loading_screen");
            }
            else
            {
                currentState = MenuState.Level4;
            }
        }
        else if (currentState == MenuState.PlayLevel5)
        {
            if (PlayerPrefs.GetInt("save") >= 4 && demo == false)
            {
                currentState = MenuState.Menu;
                PlayerPrefs.SetInt("PlayAll", 0);
                PlayerPrefs.SetString("loading", "level_05");
                Application.LoadLevel("loading_screen");
            }
            else
            {
                currentState = MenuState.Level5;
            }
        }
        else if (currentState == MenuState.PlayAll && demo == false)
        {
            // PlayAll = 1 marks a run through every level starting from level 1, unlike the
            // single-level choices, which write 0.
            PlayerPrefs.SetInt("PlayAll", 1);
            PlayerPrefs.SetString("loading", "level_01");
            Application.LoadLevel("opening_cutscene");
        }
        else if (currentState == MenuState.PlayAll)
        {
            // The demo has no play-all; it goes back to the menu.
            currentState = MenuState.Menu;
        }
        else if (currentState == MenuState.Quit)
        {
            Application.Quit();
        }

        // Every frame spent outside the Music screen forces index 4, so clip 4 plays everywhere
        // else and restarts once on leaving Music.
        if (currentState != MenuState.Music)
        {
            musicIndex = 4;
            if (musicClipIndex != musicIndex)
            {
                musicClipIndex = musicIndex;
                GetComponent<AudioSource>().clip = musicClips[musicClipIndex];
                GetComponent<AudioSource>().Play();
            }
        }
    }
}
