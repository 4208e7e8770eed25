/*
 * Drives a Unity player made of three swappable parts (head, body, legs), each with three
 * variants, plus the on-screen menus for picking them. Each frame Update does one of two things:
 * it plays an end-of-level walk and animation, or, when the pause menu is closed, it refreshes
 * part visibility, reads the menu and quick-select buttons, and refreshes the nine-slot status GUI
 * every twelfth frame. It then either moves the character (mode 0) or runs the radial selector
 * (modes 1–3). The head, body and legs fields always point at one variant, and powerup_available
 * decides which variants may be chosen. The parts in use then change movement: legs02 jumps,
 * legs03 is faster, head02 stops vertical motion in the air, and body02 claims the nearest object
 * tagged "magnet".
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerMove : MonoBehaviour
{
	/// <summary>
	/// Set in Start, so it is null until some PlayerMove has started, and later starters replace
	/// earlier ones.
	/// </summary>
	public static PlayerMove Instance;

    /// <summary>
    /// One flag per variant: 0–2 are head01–03, 3–5 are body01–03 and 6–8 are legs01–03. The
    /// quick-select buttons, the radial menu and UpdateGUI2 all index it this way.
    /// </summary>
    public bool[] powerup_available = new bool[9];

    /// <summary>
    /// On-screen direction buttons read by GetInputX and GetInputY. If left (for X) or up (for Y)
    /// is unassigned, that axis falls back to the input axis alone.
    /// </summary>
    public GUI_Move left;
    public GUI_Move right;
    public GUI_Move up;
    public GUI_Move down;

    /// <summary>
    /// Diagonal buttons count on both axes. For example, leftUp gives X = -1 and Y = +1.
    /// </summary>
    public GUI_Move leftDown;
    public GUI_Move rightDown;
    public GUI_Move leftUp;
    public GUI_Move rightUp;

    /// <summary>
    /// Radial menu pieces. Element 0 shows the option picked by pushing Select Vertical up, element
    /// 2 the option for Select Horizontal positive, and element 3 the option for Select Horizontal
    /// negative. Element 1 always gets powerup_materials[10].
    /// </summary>
    public GameObject[] powerup_object = new GameObject[4];
    /// <summary>
    /// Entries 0–8 are the nine variant icons (same order as powerup_available), 9 is shown for an
    /// option that isn't available, and 10 is used for powerup_object[1].
    /// </summary>
    public Material[] powerup_materials = new Material[11];
    /// <summary>
    /// The parts currently worn. Each always refers to one of the matching 01/02/03 variants below;
    /// Start sets the 01 variants.
    /// </summary>
    public GameObject legs;
    public GameObject body;
    public GameObject head;
    public GameObject legs01;
    public GameObject body01;
    public GameObject head01;
    public GameObject legs02;
    public GameObject body02;
    public GameObject head02;
    public GameObject legs03;
    public GameObject body03;
    public GameObject head03;
    /// <summary>
    /// Renders the radial menu. It is switched on while a Power Menu button is held and switched
    /// off when a choice is made or the menu is cancelled.
    /// </summary>
    public Camera powerup_camera;
    /// <summary>
    /// 0 means normal movement; 1, 2 and 3 mean the head, body or legs menu is open.
    /// </summary>
    public int mode = 0;

    private Vector3 moveInput;
	/// <summary>
	/// Set to 0.12 when a jump starts; it is scaled by 24 into the vertical speed and decays while
	/// airborne.
	/// </summary>
	public float jumpVelocity = 0;

    /// <summary>
    /// While true, Update runs only the end-of-level sequence and skips all input and movement.
    /// </summary>
    public bool endLevel = false;
    public GameObject endLevelMoveTowards;
	
	/// <summary>
	/// Frame index into endLevelAnimations. It plays 0 and 1 once and then loops 2, 3, 4, so the
	/// list needs at least five materials.
	/// </summary>
	private int endLevelAnimationIndex = 0;
	private float endLevelAnimationTimer = 0;
	
	public List<Material> endLevelAnimations = new List<Material>();

    /// <summary>
    /// The one magnet object this player controls while body02 is worn. It is cleared whenever
    /// another body is worn, so the next switch to body02 searches again.
    /// </summary>
    private GameObject magnetObject;
    /// <summary>
    /// The children's material alpha is set to 1 while head03 is worn and 0 otherwise. Because
    /// sharedMaterial is changed, every renderer using those materials changes too.
    /// </summary>
    public GameObject pencil_curves;

    /// <summary>
    /// One status icon per variant, in the same order as powerup_available.
    /// </summary>
    public GameObject[] gui2Objects = new GameObject[9];
    /// <summary>
    /// Entries 0–8 mark an available variant and 9–17 the variant being worn; slots 4 and 5 use
    /// 5/14 and 4/13 respectively. Entry 18 marks an unavailable variant.
    /// </summary>
    public Material[] gui2Materials = new Material[19];

	public PauseMenuManager pauseMenu;

    /// <summary>
    /// Growth counter for the radial menu. Opening the menu resets it to 0.5, and UpdatePowerupSize
    /// adds 0.05 per frame until it reaches 1.0.
    /// </summary>
    private float GUISize = 0.5f;
	/// <summary>
	/// Scales of the four powerup_object entries captured in Start. Opening the menu shrinks each
	/// object to this scale minus 0.5 per axis.
	/// </summary>
	private Vector3[] originalGUISize = new Vector3[4];
	
	/// <summary>
	/// Runs once before the first Update and sets up the shared state Update relies on: Instance,
	/// the default 01 parts, hidden pencil curves (head01 doesn't show them) and the captured menu
	/// scales.
	/// </summary>
	void Start()
	{
        if (!Application.isEditor)
        {
            // The cursor is locked only in a built player, so it stays free in the editor.
            Screen.lockCursor = true;
        }
		
		Instance = this;

        if (powerup_camera != null)
        {
            powerup_camera.enabled = false;
        }
        legs = legs01;
        body = body01;
        head = head01;
        if (pencil_curves != null)
        {
            foreach (Transform a in pencil_curves.transform)
            {
                Renderer b = a.GetComponent<Renderer>();
                if (b != null)
                {
                    b.sharedMaterial.color = new Color(b.sharedMaterial.color.r, b.sharedMaterial.color.g, b.sharedMaterial.color.b, 0);
                }
            }
        }
		
		// Every one of the four powerup_object entries is read here without a null check, so all
		// must be assigned.
		for (int i = 0; i < 4; i ++)
		{
			originalGUISize[i] = powerup_object[i].transform.localScale;
		}
		
		UpdateGUI2();
	}
	
	void Update()
	{
        // Unloads unused assets once every 120 frames, which is about every two seconds at 60
        // frames per second.
        if (Time.frameCount % 120 == 0)
        {
            Resources.UnloadUnusedAssets();
        }
		if (endLevel)
		{
			CharacterController myController = GetComponent<CharacterController>();
			// Each frame moves 16% per second of the remaining offset to the target. For example,
			// 10 units away with deltaTime 0.02 moves 10 × 0.02 × 0.16 = 0.032 units, so the
			// player slows as it nears the target and never quite lands on it.
			myController.Move((-transform.position + endLevelMoveTowards.transform.position) * Time.deltaTime * 0.16f);

            Transform[] body_parts = new Transform[3];

            body_parts[0] = legs.transform;
            body_parts[1] = body.transform;
            body_parts[2] = head.transform;

			// Advances the animation one frame each time more than 0.08 seconds have built up; the
			// leftover time is dropped on reset.
			endLevelAnimationTimer += Time.deltaTime;
			
			if (endLevelAnimationTimer > 0.08f)
			{
				endLevelAnimationTimer = 0;
				endLevelAnimationIndex ++;
				if (endLevelAnimationIndex >= 5)
				{
					endLevelAnimationIndex = 2;
				}
			}
			
			// During the end sequence, only the legs' curve01 quad shows the animation; the body
			// and head quads are hidden.
			body_parts[1].Find("curve01").GetComponent<Renderer>().enabled = false;
			body_parts[2].Find("curve01").GetComponent<Renderer>().enabled = false;
			
			body_parts[0].Find("curve01").GetComponent<Renderer>().enabled = true;
			
			body_parts[0].Find("curve01").GetComponent<Renderer>().sharedMaterial = endLevelAnimations[endLevelAnimationIndex];
			// Turns the quad to face the camera, then applies the same -90° X and 90° Z turns used
			// in ProcessVisibleQuad.
			body_parts[0].Find("curve01").LookAt(Camera.main.transform.position);
            body_parts[0].Find("curve01").Rotate(new Vector3(-90, 0, 0));
            body_parts[0].Find("curve01").Rotate(new Vector3(0, 0, 90));
			return;
		}
		
		// Nothing below runs while the pause menu is open, including movement and menu input.
		if (!pauseMenu.active_menu)
		{
			// Runs before the input step, so after a part switch the old part's quad can stay
			// visible until the next frame's reset.
			ProcessVisibleParts();
			ProcessAdditionalInput();
			// The status icons refresh every 12 frames, so a change can take up to 11 frames to
			// show.
			if (Time.frameCount % 12 == 0)
			{
				UpdateGUI2();
			}
			if (mode == 0)
			{
				ProcessPlayerMotionCharacterController();
			}
			else
			{
                // ProcessAdditionalInput still runs in menu modes, so holding a Power Menu button
                // resets the size every frame and the growth here only shows once the button is
                // released.
                UpdatePowerupSize();
                ProcessPowerupGUI();
			}
            ProcessVisibleQuad();
		}
	}

    private void UpdatePowerupSize()
    {
        // Grows every menu object by 0.05 per axis per frame until GUISize reaches 1.0. Starting
        // from 0.5, this takes about ten frames to undo the 0.5 shrink applied on opening.
        if (GUISize < 1.0f)
        {
            GUISize += 0.05f;
            foreach (GameObject a in powerup_object)
            {
                a.transform.localScale = new Vector3(a.transform.localScale.x + 0.05f, a.transform.localScale.y + 0.05f, a.transform.localScale.z + 0.05f);
            }
        }
    }

    /// <summary>
    /// For each of the nine slots, the worn check is made first, so a worn variant shows its worn
    /// icon even when its flag is false (head01 at start). Otherwise the slot shows the available
    /// icon if its flag is set, or entry 18.
    /// </summary>
    private void UpdateGUI2()
    {
        if (head == head01)
        {
            gui2Objects[0].GetComponent<Renderer>().sharedMaterial = gui2Materials[9];
        }
        else if (powerup_available[0])
        {
            gui2Objects[0].GetComponent<Renderer>().sharedMaterial = gui2Materials[0];
        }
        else
        {
            gui2Objects[0].GetComponent<Renderer>().sharedMaterial = gui2Materials[18];
        }

        if (head == head02)
        {
            gui2Objects[1].GetComponent<Renderer>().sharedMaterial = gui2Materials[10];
        }
        else if (powerup_available[1])
        {
            gui2Objects[1].GetComponent<Renderer>().sharedMaterial = gui2Materials[1];
        }
        else
        {
            gui2Objects[1].GetComponent<Renderer>().sharedMaterial = gui2Materials[18];
        }

        if (head == head03)
        {
            gui2Objects[2].GetComponent<Renderer>().sharedMaterial = gui2Materials[11];
        }
        else if (powerup_available[2])
        {
            gui2Objects[2].GetComponent<Renderer>().sharedMaterial = gui2Materials[2];
        }
        else
        {
            gui2Objects[2].GetComponent<Renderer>().sharedMaterial = gui2Materials[18];
        }


        if (body == body01)
        {
            gui2Objects[3].GetComponent<Renderer>().sharedMaterial = gui2Materials[12];
        }
        else if (powerup_available[3])
        {
            gui2Objects[3].GetComponent<Renderer>().sharedMaterial = gui2Materials[3];
        }
        else
        {
            gui2Objects[3].GetComponent<Renderer>().sharedMaterial = gui2Materials[18];
        }

        if (body == body02)
        {
            gui2Objects[4].GetComponent<Renderer>().sharedMaterial = gui2Materials[14];
        }
        else if (powerup_available[4])
        {
            gui2Objects[4].GetComponent<Renderer>().sharedMaterial = gui2Materials[5];
        }
        else
        {
            gui2Objects[4].GetComponent<Renderer>().sharedMaterial = gui2Materials[18];
        }

        if (body == body03)
        {
            gui2Objects[5].GetComponent<Renderer>().sharedMaterial = gui2Materials[13];
        }
        else if (powerup_available[5])
        {
            gui2Objects[5].GetComponent<Renderer>().sharedMaterial = gui2Materials[4];
        }
        else
        {
            gui2Objects[5].GetComponent<Renderer>().sharedMaterial = gui2Materials[18];
        }

        if (legs == legs01)
        {
            gui2Objects[6].GetComponent<Renderer>().sharedMaterial = gui2Materials[15];
        }
        else if (powerup_available[6])
        {
            gui2Objects[6].GetComponent<Renderer>().sharedMaterial = gui2Materials[6];
        }
        else
        {
            gui2Objects[6].GetComponent<Renderer>().sharedMaterial = gui2Materials[18];
        }

        if (legs == legs02)
        {
            gui2Objects[7].GetComponent<Renderer>().sharedMaterial = gui2Materials[16];
        }
        else if (powerup_available[7])
        {
            gui2Objects[7].GetComponent<Renderer>().sharedMaterial = gui2Materials[7];
        }
        else
        {
            gui2Objects[7].GetComponent<Renderer>().sharedMaterial = gui2Materials[18];
        }

        if (legs == legs03)
        {
            gui2Objects[8].GetComponent<Renderer>().sharedMaterial = gui2Materials[17];
        }
        else if (powerup_available[8])
        {
            gui2Objects[8].GetComponent<Renderer>().sharedMaterial = gui2Materials[8];
        }
        else
        {
            gui2Objects[8].GetComponent<Renderer>().sharedMaterial = gui2Materials[18];
        }
    }

    private void ProcessAdditionalInput()
    {
        // Resets the tint of the nine variant materials every frame. These are shared assets, so
        // the change applies to every user of them.
        powerup_materials[0].color = Color.white;
        powerup_materials[1].color = Color.white;
        powerup_materials[2].color = Color.white;

        powerup_materials[3].color = Color.white;
        powerup_materials[4].color = Color.white;
        powerup_materials[5].color = Color.white;

        powerup_materials[6].color = Color.white;
        powerup_materials[7].color = Color.white;
        powerup_materials[8].color = Color.white;
        // Menu buttons are tested in order 1, 2, 3; only the first one held opens, and quick
        // select is ignored while any of them is held.
        if (Input.GetButton("Power Menu 1"))
        {
            // Opening the head menu: each option shows its icon only when that head is available,
            // otherwise material 9.
            powerup_camera.enabled = true;
            mode = 1;
            if (powerup_object[0] != null && powerup_materials[0] != null && powerup_available[0])
            {
                powerup_object[0].GetComponent<Renderer>().sharedMaterial = powerup_materials[0];
            }
            else
            {
                powerup_object[0].GetComponent<Renderer>().sharedMaterial = powerup_materials[9];
            }

            if (powerup_object[2] != null && powerup_materials[1] != null && powerup_available[1])
            {
                powerup_object[2].GetComponent<Renderer>().sharedMaterial = powerup_materials[1];
            }
            else
            {
                powerup_object[2].GetComponent<Renderer>().sharedMaterial = powerup_materials[9];
            }


            if (powerup_object[3] != null && powerup_materials[2] != null && powerup_available[2])
            {
                powerup_object[3].GetComponent<Renderer>().sharedMaterial = powerup_materials[2];
            }
            else
            {
                powerup_object[3].GetComponent<Renderer>().sharedMaterial = powerup_materials[9];
            }

            if (powerup_object[1] != null && powerup_materials[10] != null)
            {
                powerup_object[1].GetComponent<Renderer>().sharedMaterial = powerup_materials[10];
            }
			
			// Restarts the grow-in animation. While the button stays held this runs every frame,
			// which also reopens the menu after a choice.
			GUISize = 0.5f;
			for (int i = 0; i < 4; i ++)
			{
                powerup_object[i].transform.localScale = new Vector3(originalGUISize[i].x - 0.5f, originalGUISize[i].y - 0.5f, originalGUISize[i].z - 0.5f);
			}
        }
        else if (Input.GetButton("Power Menu 2"))
        {
            // Same as the head menu, but for bodies (flags and materials 3–5) with mode 2.
            powerup_camera.enabled = true;
            mode = 2;
            if (powerup_object[0] != null && powerup_materials[3] != null && powerup_available[3])
            {
                powerup_object[0].GetComponent<Renderer>().sharedMaterial = powerup_materials[3];
            }
            else
            {
                powerup_object[0].GetComponent<Renderer>().sharedMaterial = powerup_materials[9];
            }

            if (powerup_object[2] != null && powerup_materials[4] != null && powerup_available[4])
            {
                powerup_object[2].GetComponent<Renderer>().sharedMaterial = powerup_materials[4];
            }
            else
            {
                powerup_object[2].GetComponent<Renderer>().sharedMaterial = powerup_materials[9];
            }


            if (powerup_object[3] != null && powerup_materials[5] != null && powerup_available[5])
            {
                powerup_object[3].GetComponent<Renderer>().sharedMaterial = powerup_materials[5];
            }
            else
            {
                powerup_object[3].GetComponent<Renderer>().sharedMaterial = powerup_materials[9];
            }

            if (powerup_object[1] != null && powerup_materials[10] != null)
            {
                powerup_object[1].GetComponent<Renderer>().sharedMaterial = powerup_materials[10];
            }
			
			GUISize = 0.5f;
			for (int i = 0; i < 4; i ++)
			{
                powerup_object[i].transform.localScale = new Vector3(originalGUISize[i].x - 0.5f, originalGUISize[i].y - 0.5f, originalGUISize[i].z - 0.5f);
			}
        }
        else if (Input.GetButton("Power Menu 3"))
        {
            // Same again for legs (flags and materials 6–8) with mode 3.
            powerup_camera.enabled = true;
            mode = 3;
            if (powerup_object[0] != null && powerup_materials[6] != null && powerup_available[6])
            {
                powerup_object[0].GetComponent<Renderer>().sharedMaterial = powerup_materials[6];
            }
            else
            {
                powerup_object[0].GetComponent<Renderer>().sharedMaterial = powerup_materials[9];
            }

            if (powerup_object[2] != null && powerup_materials[7] != null && powerup_available[7])
            {
                powerup_object[2].GetComponent<Renderer>().sharedMaterial = powerup_materials[7];
            }
            else
            {
                powerup_object[2].GetComponent<Renderer>().sharedMaterial = powerup_materials[9];
            }


            if (powerup_object[3] != null && powerup_materials[8] != null && powerup_available[8])
            {
                powerup_object[3].GetComponent<Renderer>().sharedMaterial = powerup_materials[8];
            }
            else
            {
                powerup_object[3].GetComponent<Renderer>().sharedMaterial = powerup_materials[9];
            }

            if (powerup_object[1] != null && powerup_materials[10] != null)
            {
                powerup_object[1].GetComponent<Renderer>().sharedMaterial = powerup_materials[10];
            }
			
			GUISize = 0.5f;
			for (int i = 0; i < 4; i ++)
			{
                powerup_object[i].transform.localScale = new Vector3(originalGUISize[i].x - 0.5f, originalGUISize[i].y - 0.5f, originalGUISize[i].z - 0.5f);
			}
        }
        else
        {
            // Only the first quick-select button that is both held and available acts each frame.
            // Head choices also set pencil curve alpha (1 for head03, 0 otherwise); body and legs
            // choices don't touch it.
            if (Input.GetButton("Quick Select Power 1") && powerup_available[0])
            {
                head = head01;

                if (pencil_curves != null)
                {
                    foreach (Transform a in pencil_curves.transform)
                    {
                        Renderer b = a.GetComponent<Renderer>();
                        if (b != null)
                        {
                            b.sharedMaterial.color = new Color(b.sharedMaterial.color.r, b.sharedMaterial.color.g, b.sharedMaterial.color.b, 0);
                        }
                    }
                }
            }
            else if (Input.GetButton("Quick Select Power 2") && powerup_available[1])
            {
                head = head02;
                if (pencil_curves != null)
                {
                    foreach (Transform a in pencil_curves.transform)
                    {
                        Renderer b = a.GetComponent<Renderer>();
                        if (b != null)
                        {
                            b.sharedMaterial.color = new Color(b.sharedMaterial.color.r, b.sharedMaterial.color.g, b.sharedMaterial.color.b, 0);
                        }
                    }
                }
            }
            else if (Input.GetButton("Quick Select Power 3") && powerup_available[2])
            {
                head = head03;
                if (pencil_curves != null)
                {
                    foreach (Transform a in pencil_curves.transform)
                    {
                        Renderer b = a.GetComponent<Renderer>();
                        if (b != null)
                        {
                            b.sharedMaterial.color = new Color(b.sharedMaterial.color.r, b.sharedMaterial.color.g, b.sharedMaterial.color.b, 1);
                        }
                    }
                }
            }
            else if (Input.GetButton("Quick Select Power 4") && powerup_available[3])
            {
                body = body01;
            }
            else if (Input.GetButton("Quick Select Power 5") && powerup_available[4])
            {
                body = body02;
            }
            else if (Input.GetButton("Quick Select Power 6") && powerup_available[5])
            {
                body = body03;
            }
            else if (Input.GetButton("Quick Select Power 7") && powerup_available[6])
            {
                legs = legs01;
            }
            else if (Input.GetButton("Quick Select Power 8") && powerup_available[7])
            {
                legs = legs02;
            }
            else if (Input.GetButton("Quick Select Power 9") && powerup_available[8])
            {
                legs = legs03;
            }
        }
    }

    /// <summary>
    /// Reads the selector once the menu is open. Pushing Select Vertical down cancels without
    /// changing parts. Pushing it up picks option 0/3/6, horizontal negative picks 2/5/8 and
    /// horizontal positive picks 1/4/7. A choice whose flag is false leaves the menu open.
    /// </summary>
    private void ProcessPowerupGUI()
    {
        if (Input.GetAxis("Select Vertical") < 0.0f)
        {
            powerup_camera.enabled = false;
            mode = 0;
        }
        else if (Input.GetAxis("Select Vertical") > 0.0f)
        {
            if (mode == 1)
            {
                if (powerup_available[0])
                {
                    powerup_camera.enabled = false;
                    mode = 0;
                    head = head01;
                }
            }
            else if (mode == 2)
            {
                if (powerup_available[3])
                {
                    powerup_camera.enabled = false;
                    mode = 0;
                    body = body01;
                }
            }
            else if (mode == 3)
            {
                if (powerup_available[6])
                {
                    powerup_camera.enabled = false;
                    mode = 0;
                    legs = legs01;
                }
            }
        }
        else if (Input.GetAxis("Select Horizontal") < 0.0f)
        {
            if (mode == 1)
            {
                if (powerup_available[2])
                {
                    powerup_camera.enabled = false;
                    mode = 0;
                    head = head03;
                }
            }
            else if (mode == 2)
            {
                if (powerup_available[5])
                {
                    powerup_camera.enabled = false;
                    mode = 0;
                    body = body03;
                }
            }
            else if (mode == 3)
            {
                if (powerup_available[8])
                {
                    powerup_camera.enabled = false;
                    mode = 0;
                    legs = legs03;
                }
            }
        }
        else if (Input.GetAxis("Select Horizontal") > 0.0f)
        {
            if (mode == 1)
            {
                if (powerup_available[1])
                {
                    powerup_camera.enabled = false;
                    mode = 0;
                    head = head02;
                }
            }
            else if (mode == 2)
            {
                if (powerup_available[4])
                {
                    powerup_camera.enabled = false;
                    mode = 0;
                    body = body02;
                }
            }
            else if (mode == 3)
            {
                if (powerup_available[7])
                {
                    powerup_camera.enabled = false;
                    mode = 0;
                    legs = legs02;
                }
            }
        }
        // Runs on the frame the menu closes and updates pencil curve alpha to match the head now
        // worn.
        if (mode == 0)
        {
            if (head == head03)
            {
                if (pencil_curves != null)
                {
                    foreach (Transform a in pencil_curves.transform)
                    {
                        Renderer b = a.GetComponent<Renderer>();
                        if (b != null)
                        {
                            b.sharedMaterial.color = new Color(b.sharedMaterial.color.r, b.sharedMaterial.color.g, b.sharedMaterial.color.b, 1);
                        }
                    }
                }
            }
            else
            {
                if (pencil_curves != null)
                {
                    foreach (Transform a in pencil_curves.transform)
                    {
                        Renderer b = a.GetComponent<Renderer>();
                        if (b != null)
                        {
                            b.sharedMaterial.color = new Color(b.sharedMaterial.color.r, b.sharedMaterial.color.g, b.sharedMaterial.color.b, 0);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hides every renderer under all nine variants, then turns on only the children named curve01
    /// of the three parts worn. The worn parts' other renderers stay off, so curve01 is the one
    /// visible quad per part. GetComponentsInChildren includes the root object and skips inactive
    /// children.
    /// </summary>
    private void ProcessVisibleParts()
    {
        Renderer[] test0 = legs01.GetComponentsInChildren<Renderer>();
        foreach (Renderer a in test0)
        {
            a.enabled = false;
        }

        Renderer[] test1 = legs02.GetComponentsInChildren<Renderer>();
        foreach (Renderer a in test1)
        {
            a.enabled = false;
        }

        Renderer[] test2 = legs03.GetComponentsInChildren<Renderer>();
        foreach (Renderer a in test2)
        {
            a.enabled = false;
        }

        Renderer[] test3 = body01.GetComponentsInChildren<Renderer>();
        foreach (Renderer a in test3)
        {
            a.enabled = false;
        }

        Renderer[] test4 = body02.GetComponentsInChildren<Renderer>();
        foreach (Renderer a in test4)
        {
            a.enabled = false;
        }

        Renderer[] test5 = body03.GetComponentsInChildren<Renderer>();
        foreach (Renderer a in test5)
        {
            a.enabled = false;
        }

        Renderer[] test6 = head01.GetComponentsInChildren<Renderer>();
        foreach (Renderer a in test6)
        {
            a.enabled = false;
        }

        Renderer[] test7 = head02.GetComponentsInChildren<Renderer>();
        foreach (Renderer a in test7)
        {
            a.enabled = false;
        }

        Renderer[] test8 = head03.GetComponentsInChildren<Renderer>();
        foreach (Renderer a in test8)
        {
            a.enabled = false;
        }
        
        
        Renderer[] test9 = body.GetComponentsInChildren<Renderer>();
        foreach (Renderer a in test9)
        {
            if (a.gameObject.name == "curve01")
            {
                a.enabled = true;
            }
        }

        Renderer[] test10 = legs.GetComponentsInChildren<Renderer>();
        foreach (Renderer a in test10)
        {
            if (a.gameObject.name == "curve01")
            {
                a.enabled = true;
            }
        }
        Renderer[] test11 = head.GetComponentsInChildren<Renderer>();
        foreach (Renderer a in test11)
        {
            if (a.gameObject.name == "curve01")
            {
                a.enabled = true;
            }
        }
    }

    /// <summary>
    /// On-screen buttons win over the input axis, and the left group is tested before the right
    /// group. For example, if left and right are both pressed the result is -1.
    /// </summary>
    public float GetInputX()
    {
        if (left == null)
        {
            return Input.GetAxis("Horizontal");            
        }

        if (left.isPressed) return -1;
        if (leftUp.isPressed) return -1;
        if (leftDown.isPressed) return -1;
        if (right.isPressed) return +1;
        if (rightUp.isPressed) return +1;
        if (rightDown.isPressed) return +1;
        return Input.GetAxis("Horizontal");
    }

    public float GetInputY()
    {
        if (up == null)
        {
            return Input.GetAxis("Vertical");
        }


        if (up.isPressed) return +1;
        if (leftUp.isPressed) return +1;
        if (rightUp.isPressed) return +1;
        if (down.isPressed) return -1;
        if (leftDown.isPressed) return -1;
        if (rightDown.isPressed) return -1;

        return Input.GetAxis("Vertical");
    }

    /// <summary>
    /// No button is read: wearing legs02 alone makes this true, so the motion code starts a new
    /// jump on every frame the controller is grounded.
    /// </summary>
    public bool GetInputJump()
    {
        if (legs == legs02)
        {
            return true;
        }
        return false;
    }

	private void ProcessPlayerMotionCharacterController()
	{
		// Movement is skipped entirely when the object has no CharacterController.
		if (GetComponent<CharacterController>() == null)
			return;
		
        moveInput = new Vector3(GetInputX(), 0, GetInputY());

        // Turns the character toward the raw input direction first; the lines below then reduce
        // the input to forward motion along the new facing.
        SnapAlignCharacterWithCamera();

        // Collapses input to a forward amount on local Z. For example, x = 0.5 and z = -0.8 gives
        // (0, 0, 0.4), and Normalize then makes it (0, 0, 1). Any nonzero input therefore moves at
        // unit speed, and zero input stays zero.
        if (moveInput.x != 0 && moveInput.z != 0)
        {
            moveInput = new Vector3(0, 0, Mathf.Abs(moveInput.x * moveInput.z));
        }
        else if (moveInput.x == 0)
        {
            moveInput = new Vector3(0, 0, Mathf.Abs(moveInput.z));
        }
        else if (moveInput.z == 0)
        {
            moveInput = new Vector3(0, 0, Mathf.Abs(moveInput.x));
        }
        moveInput.Normalize();
        if (legs == legs03)
        {
            // legs03 triples ground and air speed before the vector is turned into world space.
            moveInput *= 3.0f;
        }
        Vector3 speed = transform.TransformDirection(moveInput);

        CharacterController myController = GetComponent<CharacterController>();

        // On the ground, a jump adds 0.12 × 24 = 2.88 upward; without a jump, -0.01 pushes
        // slightly down. The whole vector is then scaled by smoothDeltaTime × 4. For example, at
        // 0.02 seconds forward speed 1 becomes 0.08 units and the jump 0.2304 units that frame.
        if (myController.isGrounded)
        {
			if (GetInputJump())
			{
				jumpVelocity = 0.12f;
				speed += new Vector3(0,jumpVelocity * 24, 0);
			}
			else
			{
				speed = new Vector3(speed.x, -0.01f, speed.z);
			}
			speed = speed * Time.smoothDeltaTime * 4.0f;
        }
        else
        {
            // With head02 no vertical term is added in the air and jumpVelocity stops changing.
            if (head != head02)
			{

				speed += new Vector3(0,jumpVelocity * 24, 0);
                // The decay stops once jumpVelocity is at or below -0.1, capping the downward term
                // near -0.1 × 24 = -2.4. At 0.02 seconds per frame, going from 0.12 to -0.1 takes
                // 0.22 / 0.002 = 110 frames.
                if (jumpVelocity > -0.1f)
				{
					jumpVelocity -= 0.10f * Time.smoothDeltaTime;
                    if (jumpVelocity == 0)
					{
						jumpVelocity -= 0.10f * Time.smoothDeltaTime;
					}
				}
			}
            speed = speed * Time.smoothDeltaTime * 4.0f;
        }
        myController.Move(speed);

        // The magnet is chosen once, when body02 is first worn (or after the held object becomes
        // null). Every tagged object is linked to this player and deactivated, and only the
        // nearest one at that moment is activated. It isn't re-chosen as the player moves.
        if (body == body02)
        {
            if (magnetObject == null)
            {
                GameObject[] magnetObjects = GameObject.FindGameObjectsWithTag("magnet");
                if (magnetObjects.Length > 0)
                {
                    magnetObject = magnetObjects[0];

                    magnetObject.GetComponent<Move_Magnet_Blocks>().activeBlock = false;
                    magnetObject.GetComponent<Move_Magnet_Blocks>().p = this;
                    for (int i = 1; i < magnetObjects.Length; i++)
                    {
                        magnetObjects[i].GetComponent<Move_Magnet_Blocks>().activeBlock = false;
                        magnetObjects[i].GetComponent<Move_Magnet_Blocks>().p = this;
                        if (Vector3.Distance(magnetObjects[i].transform.position, transform.position) < Vector3.Distance(magnetObject.transform.position, transform.position))
                        {
                            magnetObject = magnetObjects[i];
                        }
                    }
                    magnetObject.GetComponent<Move_Magnet_Blocks>().p = this;
                    magnetObject.GetComponent<Move_Magnet_Blocks>().activeBlock = true;
                    magnetObject.GetComponent<Move_Magnet_Blocks>().thisController.enabled = true;
                }
            }
        }
        else
        {
            // Leaving body02 deactivates the held magnet and forgets it, so wearing body02 again
            // runs a new search.
            if (magnetObject != null)
            {
                magnetObject.GetComponent<Move_Magnet_Blocks>().activeBlock = false;
            }
            magnetObject = null;
        }
	}

	/// <summary>
	/// Sets the root's yaw to the camera's yaw plus an input angle: z &lt; 0 adds 180, z = 0 adds
	/// ±90 by the sign of x, and otherwise atan(x/z) in degrees is added. For example, x = 1 and z
	/// = -1 gives 180 - 45 = 135. With no input nothing rotates.
	/// </summary>
	public void SnapAlignCharacterWithCamera()
	{
		Quaternion oldLeg = Quaternion.identity;
		Quaternion oldBody = Quaternion.identity;
		Quaternion oldHead = Quaternion.identity;
		
		// The three part rotations are saved in world space before the root turns, because the
		// children would otherwise turn with it. Restoring from the saved values lets each part
		// ease toward the new facing instead. Only legs is null-checked; body and head are assumed
		// set alongside it.
		if (legs != null)
		{
			oldLeg = legs.transform.rotation;
			oldBody = body.transform.rotation;
			oldHead = head.transform.rotation;
		}
		
		Quaternion oldRotation = transform.rotation;
        Quaternion targetRotation;
        float directionAddAngle;

        targetRotation = Quaternion.Euler(transform.eulerAngles.x, Camera.main.transform.eulerAngles.y, transform.eulerAngles.z);
        
        if (moveInput.z != 0 || moveInput.x != 0)
        {
            transform.rotation = targetRotation;

            directionAddAngle = 0;

            if (moveInput.z < 0)
            {
                directionAddAngle = 180;
            }
            if (moveInput.z == 0)
            {
                directionAddAngle += moveInput.x / Mathf.Abs(moveInput.x) * 90;
            }
            else
            {
                // Atan gives radians, turned into degrees. For example, x = 1 and z = 1 gives
                // atan(1) ≈ 0.785, which adds 45 degrees.
                directionAddAngle += (Mathf.Atan(moveInput.x / moveInput.z)) * Mathf.Rad2Deg;
            }

            targetRotation = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y + directionAddAngle, transform.eulerAngles.z);

            // A Lerp factor of 1 returns targetRotation, so the root snaps.
            transform.rotation = Quaternion.Lerp(oldRotation, targetRotation, 1f);
            
			if (legs != null)
			{
				// Each frame the parts close 8%, 10% and 12% of the remaining angle, so the legs
				// trail the most and the head the least.
				legs.transform.rotation = Quaternion.Lerp(oldLeg, targetRotation, 0.08f);
				body.transform.rotation = Quaternion.Lerp(oldBody, targetRotation, 0.1f);
				head.transform.rotation = Quaternion.Lerp(oldHead, targetRotation, 0.12f);
			}
        }
	}
	
    /// <summary>
    /// For each worn part, casts a ray from the camera to the part's pivot. Among hits on layer 20
    /// whose hit transform is a direct child of that part, it keeps the hit farthest from the
    /// camera. The loop is needed because RaycastAll returns hits in no set order.
    /// </summary>
    private void ProcessVisibleQuad()
    {
        Transform[] test9 = new Transform[3];
        test9[0] = legs.transform;
        test9[1] = body.transform;
        test9[2] = head.transform;

        foreach (Transform bp in test9)
        {
            Vector3 hit_pos = Vector3.zero;
            RaycastHit[] hits = Physics.RaycastAll(Camera.main.transform.position, -Camera.main.transform.position + bp.position, Vector3.Distance(Camera.main.transform.position, bp.position));

            GameObject parentObject = null;
            foreach (RaycastHit h in hits)
            {
                if (h.collider.gameObject.layer == 20 && h.transform.parent == bp)
                {
                    if (parentObject == null)
                    {
                        parentObject = h.collider.gameObject;
                        hit_pos = h.point;
                    }
                    else if (Vector3.Distance(hit_pos, Camera.main.transform.position) < Vector3.Distance(h.point, Camera.main.transform.position))
                    {
                        parentObject = h.collider.gameObject;
                        hit_pos = h.point;
                    }
                }
            }
            // When a child was hit, all layer-20 children are hidden and curve01 takes the hit
            // child's material, facing the camera. With no hit, curve01 keeps the state
            // ProcessVisibleParts gave it and its last material.
            if (parentObject != null)
            {
                foreach (Transform a in bp)
                {
                    {
                        if (a.gameObject.layer == 20)
                        {
                            a.GetComponent<Renderer>().enabled = false;
                        }
                    }
                }

                bp.Find("curve01").GetComponent<Renderer>().enabled = true;
                bp.Find("curve01").GetComponent<Renderer>().sharedMaterial = parentObject.GetComponent<Renderer>().sharedMaterial;
                bp.Find("curve01").LookAt(Camera.main.transform.position);
                bp.Find("curve01").Rotate(new Vector3(-90, 0, 0));
                bp.Find("curve01").Rotate(new Vector3(0, 0, 90));

                // Sets curve01's Y scale sign to the sign of the hit child's X scale. For example,
                // a child with X scale -2 turns a Y of 3 into -3, mirroring the quad.
                bp.Find("curve01").transform.localScale = new Vector3(bp.Find("curve01").transform.localScale.x, Mathf.Abs(bp.Find("curve01").transform.localScale.y) * (parentObject.transform.localScale.x / Mathf.Abs(parentObject.transform.localScale.x)), bp.Find("curve01").transform.localScale.z);
            }
        }
    }

	
}
