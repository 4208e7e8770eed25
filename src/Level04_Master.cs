/*
 * Drives a scripted level sequence as a state machine on the stage field, advancing one step per
 * frame in Update once a trigger entry starts it. The pencil object waits for its own clip to end,
 * flies forward spinning, then alternates between moves to the point mirrored through the player
 * and moves to random points before rising away. A second environment then slides in and paper
 * copies fly from it to behind the camera until the camera's clip ends. Finally the camera eases
 * to a fixed view and, after five seconds, progress is saved and the next scene is chosen from
 * PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;

public class Level04_Master : MonoBehaviour
{
    AudioSource audioS;
    Quaternion startRotation;
    /// <summary>
    /// Seconds into the current movement, shared by most stages and reset whenever a new target is
    /// picked; Lerp factors of totalTime * 0.5 make each pencil move last two seconds.
    /// </summary>
    float totalTime = 0f;
    public Transform pencilCenter;
    public Transform player;
    /// <summary>
    /// Number of random detours finished in stage 3.
    /// </summary>
    int counter = 0;
    /// <summary>
    /// -1 waits for the trigger; 0 to 6 are the steps handled in Update.
    /// </summary>
    int stage = -1;
    public Transform drawingEnvironments;
    public Transform drawingEnvironments02;
    public GameObject dE02_paper;
    GameObject dE02_paper_duplicate;
    GameObject dE02_paper_duplicate2;
    public Transform drawingEnvironments03;
    Vector3 startPosition = Vector3.zero;
    /// <summary>
    /// Vector3.zero here means no target has been chosen yet, so a stage that finds it zero picks a
    /// new one on that frame.
    /// </summary>
    Vector3 goToPosition = Vector3.zero;
    Vector3 drawingEnvironments02_start = Vector3.zero;
    Vector3 drawingEnvironments02_end = Vector3.zero;
    Vector3 lookAtCameraEulerAngles = Vector3.zero;
    Vector3 goToBehindCamera = Vector3.zero;
    /// <summary>
    /// Grows by 0.01 each time a paper copy is released, so later copies cover their path faster;
    /// at 1.1 the Lerp factor reaches 1 after about 0.91 seconds.
    /// </summary>
    float stage05Speed = 1f;

    public List<Material> mList = new List<Material>();

    public AudioClip a02;
    public AudioClip a03;

    public Transform endLevelCamera;

    // Use this for initialization
    void Start()
    {
        startPosition = pencilCenter.transform.position;
        startRotation = pencilCenter.transform.rotation;
        // Both later environments start 250 units up; stage 5 and stage 6 put them at y 0.
        drawingEnvironments02.transform.position = drawingEnvironments02.transform.position + new Vector3(0, 250f, 0);
        drawingEnvironments03.transform.position = drawingEnvironments03.transform.position + new Vector3(0, 250f, 0);

        audioS = pencilCenter.GetComponent<AudioSource>();
    }

    void OnTriggerEnter(Collider c)
    {
        // Only the first trigger entry counts; later entries find stage past -1 and do nothing.
        if (stage == -1)
            stage = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (stage == 0)
        {
            totalTime = 0;
            // Nothing moves until the pencil's own clip has stopped; the camera's clip then takes
            // over.
            if (!pencilCenter.GetComponent<AudioSource>().isPlaying)
            {
                Camera.main.GetComponent<AudioSource>().clip = a02;
                Camera.main.GetComponent<AudioSource>().Play();
                Debug.Log("" + Camera.main.GetComponent<AudioSource>().clip);
                stage = 1;
            }
        }
        else if (stage == 1)
        {
            totalTime += Time.deltaTime;
            goToPosition = startPosition + new Vector3(0, 0, 300);
            // Lerp clamps its factor at 1, so after two seconds the position equals goToPosition
            // exactly, which is what lets the equality test below end the stage.
            pencilCenter.transform.position = Vector3.Lerp(startPosition, goToPosition, totalTime * 0.5f);
            // Spins the pencil about its own forward axis at 1000 degrees per second while it
            // travels.
            pencilCenter.transform.RotateAround(pencilCenter.transform.position, pencilCenter.transform.forward, 1000f * Time.deltaTime);
            if (pencilCenter.transform.position == goToPosition)
            {
                pencilCenter.transform.eulerAngles = new Vector3(0, 90, 180);
                // Resetting to zero hands stage 2 an unset target, so it computes its own on the
                // next frame.
                goToPosition = Vector3.zero;

                startPosition = pencilCenter.transform.position;
                stage = 2;
            }

        }
        else if (stage == 2)
        {
            if (goToPosition == Vector3.zero)
            {
                totalTime = 0f;
                startPosition = pencilCenter.transform.position;
                // Mirrors the pencil's position through the player, then keeps the pencil's
                // height: pencil at (0,10,0) and player at (50,0,20) give (100,-10,40), flattened
                // to (100,10,40).
                goToPosition = player.transform.position + (-startPosition + player.transform.position);
                goToPosition = new Vector3(goToPosition.x, startPosition.y, goToPosition.z);
            }
            else
            {
                if (pencilCenter.transform.position == goToPosition)
                {
                    totalTime = 0f;
                    goToPosition = Vector3.zero;
                    pencilCenter.transform.eulerAngles = new Vector3(0, 90, 180);

                    // Stages 2 and 3 alternate, with counter raised after each random detour, so
                    // the pencil makes five mirrored moves and four random ones before stage 4.
                    if (counter >= 4)
                        stage = 4;
                    else
                        stage = 3;
                }
                else
                {
                    totalTime += Time.deltaTime;
                    pencilCenter.transform.position = Vector3.Lerp(startPosition, goToPosition, totalTime * 0.5f);
                }
            }
        }
        else if (stage == 3)
        {
            if (goToPosition == Vector3.zero)
            {
                totalTime = 0f;
                startPosition = pencilCenter.transform.position;
                // Integer Random.Range excludes its upper bound, so x lies in -100..119 and z in
                // -10..209, at the pencil's current height.
                goToPosition = new Vector3(Random.Range(-100, 120), startPosition.y, Random.Range(-10, 210));
            }
            else
            {
                if (pencilCenter.transform.position == goToPosition)
                {
                    totalTime = 0f;
                    goToPosition = Vector3.zero;
                    pencilCenter.transform.eulerAngles = new Vector3(0, 90, 180);
                    stage = 2;
                    counter++;
                }
                else
                {
                    totalTime += Time.deltaTime;
                    pencilCenter.transform.position = Vector3.Lerp(startPosition, goToPosition, totalTime * 0.5f);
                }
            }
        }
        else if (stage == 4)
        {
            // Lerp at 0.5 toward a point 5 units up lifts the pencil 2.5 units per frame, so the
            // climb speed follows the frame rate.
            pencilCenter.transform.position = Vector3.Lerp(pencilCenter.transform.position, 
                pencilCenter.transform.position + new Vector3(0, 5f, 0), 0.5f);
            // Uses the pencil position already raised on this frame, so the drawing environment
            // sits 2.5 units above the pencil.
            drawingEnvironments.transform.position = Vector3.Lerp(pencilCenter.transform.position,
                pencilCenter.transform.position + new Vector3(0, 5f, 0), 0.5f);
            pencilCenter.transform.RotateAround(pencilCenter.transform.position, pencilCenter.transform.forward, 1000f * Time.deltaTime);
            if (pencilCenter.transform.position.y > 250)
            {
                stage = 5;
                // Target is 100 units ahead of the camera along its view direction, dropped to y
                // 0.
                drawingEnvironments02_end = Camera.main.transform.position + (Camera.main.transform.forward * 100f);
                drawingEnvironments02_end = new Vector3(drawingEnvironments02_end.x, 0f, drawingEnvironments02_end.z);
                drawingEnvironments02_start = drawingEnvironments02.transform.position;
                totalTime = 0f;

                Camera.main.GetComponent<AudioSource>().clip = a03;
                Camera.main.GetComponent<AudioSource>().Play();
            }
        }
        else if (stage == 5)
        {
            totalTime += Time.deltaTime;
            if (drawingEnvironments02.transform.position != drawingEnvironments02_end)
            {
                // totalTime keeps counting from the start of stage 5, so the slide takes half a
                // second and then holds exactly at the end point.
                drawingEnvironments02.transform.position = Vector3.Lerp(drawingEnvironments02_start, drawingEnvironments02_end, totalTime * 2f);
            }
            else
            {
                if(!Camera.main.GetComponent<AudioSource>().isPlaying)
                {
                    stage = 6;
                    dE02_paper_duplicate = null;
                    totalTime = 0;
                }

                // A null first copy means one is needed; spawning it also restarts totalTime, so
                // the first copy's flight runs on a 0 to 1 second cycle.
                if (dE02_paper_duplicate == null)
                {
                    totalTime = 0f;
                    dE02_paper_duplicate = (GameObject)Instantiate(dE02_paper);
                    dE02_paper_duplicate.transform.parent = dE02_paper.transform.parent;
                    // mList must hold at least one material; integer Random.Range picks any index
                    // from 0 to Count - 1.
                    dE02_paper_duplicate.GetComponent<Renderer>().material = mList[Random.Range(0, mList.Count)];

                    // Equals twice the camera position minus the environment position, plus 10 up:
                    // camera (0,5,0) and environment (0,0,100) give (0,20,-100).
                    goToBehindCamera = Camera.main.transform.position - (-Camera.main.transform.position + drawingEnvironments02.transform.position) + new Vector3(0, 10f, 0);
                    // Turns the template to face the camera, tilts it 90 degrees about x, records
                    // the angles and restores the old ones, so the template keeps its orientation.
                    Vector3 tmp_euler = dE02_paper.transform.eulerAngles;
                    dE02_paper.transform.LookAt(Camera.main.transform);
                    dE02_paper.transform.Rotate(new Vector3(90f, 0, 0));
                    lookAtCameraEulerAngles = dE02_paper.transform.eulerAngles;
                    dE02_paper.transform.eulerAngles = tmp_euler;
                }
                else
                {
                    dE02_paper_duplicate.transform.position = Vector3.Lerp(drawingEnvironments02.transform.position, goToBehindCamera, totalTime * stage05Speed);
                    // The factor reaches 1 after half a second, so the copy finishes turning
                    // midway through its flight.
                    dE02_paper_duplicate.transform.localRotation = Quaternion.Lerp(dE02_paper_duplicate.transform.localRotation, Quaternion.Euler(lookAtCameraEulerAngles), totalTime * 2f);
                    if (totalTime >= 1f)
                    {
                        // Dropping the reference leaves the copy where it is and lets the next
                        // frame spawn a fresh one.
                        dE02_paper_duplicate = null;

                        stage05Speed += 0.01f;
                    }
                }

                // A second copy still in flight when totalTime passes 0.5 again has had its second,
                // so it is let go and a new one takes its place.
                if (dE02_paper_duplicate2 != null && totalTime >= 0.5f && totalTime - Time.deltaTime < 0.5f)
                {
                    dE02_paper_duplicate2 = null;

                    stage05Speed += 0.01f;
                }

                // The second copy starts half a cycle after the first and reuses the
                // goToBehindCamera computed for the first copy.
                if(dE02_paper_duplicate2 == null && totalTime >= 0.5f)
                {
                    dE02_paper_duplicate2 = (GameObject)Instantiate(dE02_paper);
                    dE02_paper_duplicate2.transform.parent = dE02_paper.transform.parent;
                    dE02_paper_duplicate2.GetComponent<Renderer>().material = mList[Random.Range(0, mList.Count)];

                    Vector3 tmp_euler = dE02_paper.transform.eulerAngles;
                    dE02_paper.transform.LookAt(Camera.main.transform);
                    dE02_paper.transform.Rotate(new Vector3(90f, 0, 0));
                    lookAtCameraEulerAngles = dE02_paper.transform.eulerAngles;
                    dE02_paper.transform.eulerAngles = tmp_euler;
                }
                else if(dE02_paper_duplicate2 != null && totalTime < 0.5f)
                {
                    // After totalTime restarts at 0, adding 0.5 keeps the second copy's progress
                    // continuous: just before the restart it was at 1 - 0.5 = 0.5, just after at 0
                    // + 0.5 = 0.5.
                    dE02_paper_duplicate2.transform.position = Vector3.Lerp(drawingEnvironments02.transform.position, goToBehindCamera, (totalTime + 0.5f) * stage05Speed);
                    dE02_paper_duplicate2.transform.localRotation = Quaternion.Lerp(dE02_paper_duplicate2.transform.localRotation, Quaternion.Euler(lookAtCameraEulerAngles), (totalTime + 0.5f) * 2f);
                    // Lerp clamps, so exact equality holds once the factor times stage05Speed
                    // reaches 1.
                    if (dE02_paper_duplicate2.transform.position == goToBehindCamera)
                    {
                        dE02_paper_duplicate2 = null;

                        stage05Speed += 0.01f;
                    }
                }
                else if (dE02_paper_duplicate2 != null && totalTime > 0.5f)
                {
                    dE02_paper_duplicate2.transform.position = Vector3.Lerp(drawingEnvironments02.transform.position, goToBehindCamera, (totalTime - 0.5f) * stage05Speed);
                    dE02_paper_duplicate2.transform.localRotation = Quaternion.Lerp(dE02_paper_duplicate2.transform.localRotation, Quaternion.Euler(lookAtCameraEulerAngles), (totalTime - 0.5f) * 2f);
                    if (dE02_paper_duplicate2.transform.position == goToBehindCamera)
                    {
                        dE02_paper_duplicate2 = null;

                        stage05Speed += 0.01f;
                    }
                }
            }

        }
        else if (stage == 6)
        {
            totalTime += Time.deltaTime;

            // Runs every frame of stage 6: the third environment takes the second's x and z at y
            // 0, and the second is hidden.
            drawingEnvironments03.transform.position = drawingEnvironments02.transform.position;
            drawingEnvironments03.transform.position = new Vector3(drawingEnvironments03.transform.position.x, 0f, drawingEnvironments03.transform.position.z);
            drawingEnvironments02.gameObject.SetActive(false);
            Camera.main.GetComponent<TP_Camera>().move = false;
            // Moves a fraction Time.deltaTime * 0.3 of the remaining distance each frame, so the
            // camera slows as it nears endLevelCamera.
            Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, endLevelCamera.transform.position, Time.deltaTime * 0.3f);
            Camera.main.transform.localRotation = Quaternion.Lerp(Camera.main.transform.localRotation,
                endLevelCamera.transform.localRotation, Time.deltaTime * 1f);
            if(totalTime > 5f)
            {
                // Max keeps saved progress from dropping below 4 while leaving higher values
                // alone.
                PlayerPrefs.SetInt("save", Mathf.Max(4, PlayerPrefs.GetInt("save")));
                string nxtLevel = "main_menu";
                int level = PlayerPrefs.GetInt("save");
                if (nxtLevel == "main_menu" && PlayerPrefs.GetInt("PlayAll") == 0)
                {
                    // Since save is at least 4 here, only main_menu4 or main_menu5 can be chosen,
                    // and a saved value above 5 keeps main_menu.
                    if (level == 0)
                        nxtLevel = "main_menu";
                    else if (level == 1)
                        nxtLevel = "main_menu1";
                    else if (level == 2)
                        nxtLevel = "main_menu2";
                    else if (level == 3)
                        nxtLevel = "main_menu3";
                    else if (level == 4)
                        nxtLevel = "main_menu4";
                    else if (level == 5)
                        nxtLevel = "main_menu5";
                }
                else if(nxtLevel == "main_menu" && PlayerPrefs.GetInt("PlayAll") == 1)
                {
                    // Loading.Start in the loading scene loads the scene named under the loading
                    // key; a scene name with no branch here leaves that key as it was.
                    nxtLevel = "loading_screen";
                    if (Application.loadedLevelName == "level_01")
                    {
                        PlayerPrefs.SetString("loading", "level_02");
                    }
                    else if (Application.loadedLevelName == "level_01")
                    {
                        PlayerPrefs.SetString("loading", "level_02");
                    }
                    else if (Application.loadedLevelName == "level_02")
                    {
                        PlayerPrefs.SetString("loading", "level_03");
                    }
                    else if (Application.loadedLevelName == "level_03")
                    {
                        PlayerPrefs.SetString("loading", "level_04");
                    }
                    else if (Application.loadedLevelName == "level_04")
                    {
                        PlayerPrefs.SetString("loading", "level_05");
                    }
                }
                
                Application.LoadLevel(nxtLevel);
            }
        }
    }
}
