/*
 * Each frame it reads movement from the on-screen direction buttons or the Horizontal/Vertical
 * axes. It then turns the character to the main camera's yaw plus the input angle, and moves its
 * CharacterController forward along that facing, with a simple jump and fall. It then casts from
 * the main camera to the character and copies the material, placement and scale of one layer-20
 * child onto the child "curve01", hiding the other layer-20 children. Start publishes the
 * component in the static Instance.
 */
using UnityEngine;

public class PlayerMove_3DTest : MonoBehaviour {
	
	//Singleton
	public static PlayerMove_3DTest Instance;
	
	//Controle GUI
	public GUI_Move left;
	public GUI_Move right;
	public GUI_Move up;
	public GUI_Move down;
	public GUI_Move leftDown;
	public GUI_Move rightDown;
	public GUI_Move leftUp;
	public GUI_Move rightUp;
	
	
	/// <summary>
	/// Set from input each frame and read by SnapAlignCharacterWithCamera before being collapsed to
	/// a forward-only vector, so the order of those steps matters.
	/// </summary>
	private Vector3 moveInput = new Vector3 (0f, 0f, 0f);
	/// <summary>
	/// Kept across frames: set to 0.1 on a jump and lowered while airborne, so the vertical arc
	/// spans many frames.
	/// </summary>
	private float jumpVelocity;
	
	// Initialization
	void  Start(){
		Instance = this;
	}
	
	// Called once per frame
	void  Update ()
	{
		ProcessPlayerMotionCharacterController();
		ProcessVisibleQuad();
	}
	
	/// <summary>
	/// Buttons win over the axis and are checked left-side first, so pressing left and right
	/// together gives -1.
	/// </summary>
	public float GetInputX()
	{
		if (left.isPressed)
			return -1;
		if (leftUp.isPressed)
			return -1;
		if (leftDown.isPressed)
			return -1;
		if (right.isPressed)
			return 1;
		if (rightUp.isPressed)
			return 1;
		if (rightDown.isPressed)
			return 1;
		return Input.GetAxis("Horizontal");
	}
	
	/// <summary>
	/// Up-side buttons are checked before down-side ones, so pressing both gives 1.
	/// </summary>
	public float GetInputY()
	{
		if (up.isPressed)
			return 1;
		if (leftUp.isPressed)
			return 1;
		if (rightUp.isPressed)
			return 1;
		if (down.isPressed)
			return -1;
		if (leftDown.isPressed)
			return -1;
		if (rightDown.isPressed)
			return -1;
		
		return Input.GetAxis("Vertical");
	}
	
	private bool GetInputJump()
	{
		return Input.GetButton("Jump");
	}
	
	//Thumbstick
	private void ProcessPlayerMotionCharacterController()
	{
		// The later GetComponent call relies on this early return.
		if (GetComponent<CharacterController>() == null)
			return;
		
		//character movimentation
		moveInput = new Vector3(GetInputX(), 0, GetInputY());
		
		//Rotacao do personagem baseado na camera, com o travado em 90graus e 45?
		SnapAlignCharacterWithCamera();
		
		//Nao pode andar na diagonal
		if (moveInput.x != 0 && moveInput.z != 0)
			moveInput = new Vector3(0, 0, Mathf.Abs(moveInput.x * moveInput.z));
		else if (moveInput.x == 0)
			moveInput = new Vector3(0, 0, Mathf.Abs(moveInput.z));
		else if (moveInput.z == 0)
			moveInput = new Vector3(0, 0, Mathf.Abs(moveInput.x));
		
		// By here any nonzero input has become (0,0,|value|), e.g. x=1,z=-1 gives (0,0,1) and
		// x=0.3,z=0 gives (0,0,0.3), so Normalize makes every nonzero input full speed while zero
		// input stays zero.
		moveInput.Normalize();
		// Forward in local space follows the facing just set, so direction comes entirely from the
		// rotation.
		Vector3 moveDir = transform.TransformDirection(moveInput);
		CharacterController _character = GetComponent<CharacterController>();
		
		//The character need to check if it is grounded
		if (_character.isGrounded)
		{
			// Jump, velocidade do personagem
			if (GetInputJump())
			{
				jumpVelocity = 0.1f;
				// Adds 0.1*24 = 2.4 upward before the shared scaling, e.g. 2.4*0.02*4 ≈ 0.19 units
				// at a 0.02 s frame.
				moveDir += new Vector3(0,jumpVelocity * 24f,0); 
			}
			else
			{
				// A small downward push keeps the controller touching the ground while walking.
				moveDir = new Vector3(moveDir.x,-0.01f,moveDir.z);  
			}
			moveDir = moveDir * Time.smoothDeltaTime * 4f;
		}
		else
		{
			// Airborne, jumpVelocity falls 0.22 per second from 0.1 and stops falling once it
			// reaches -0.1 (about 0.9 s), so the vertical term ends near -2.4.
			moveDir += new Vector3(0,jumpVelocity * 24f,0);
			
			//Gravidade do personagem
			if (jumpVelocity > -0.1f)
			{
				jumpVelocity -= 0.22f*Time.smoothDeltaTime;				
				// Garantee acceleration, min gravity
				if (jumpVelocity == 0)
					jumpVelocity -= 0.22f*Time.smoothDeltaTime;
			}
			// Scaling applies to horizontal movement too, giving 4 units per second at full input.
			moveDir = moveDir * Time.smoothDeltaTime * 4f;
		}		
		
		// Aplica velocidade ao char_controller
		_character.Move(moveDir);
	}
	
	//Camera deve estar sempre atras do jogador e orientar quando o ve se movendo
	void SnapAlignCharacterWithCamera ()
	{
		// With no input the character keeps its last facing.
		if (moveInput.z != 0 || moveInput.x != 0)
		{
			transform.rotation = Quaternion.Euler (
				transform.eulerAngles.x,
				Camera.main.transform.eulerAngles.y,
				transform.eulerAngles.z
				);
			
			// Examples: x=1,z=1 gives 45; x=1,z=-1 gives 180+(-45)=135; x=-1,z=0 gives -90.
			float ang = 0;
			if (moveInput.z < 0)
				ang = 180;
			
			// x/|x| runs only when z is 0, and the outer check then ensures x is nonzero.
			if (moveInput.z == 0)
				ang += moveInput.x / Mathf.Abs(moveInput.x) * 90;
			else
				ang += Mathf.Atan(moveInput.x/moveInput.z) * Mathf.Rad2Deg;
			
			transform.rotation = Quaternion.Euler (
				transform.eulerAngles.x,
				transform.eulerAngles.y + ang,
				transform.eulerAngles.z
				);
		}
	}
	
	//O quadrado visivel tem que ser apenas o mais proximo da camera
	void ProcessVisibleQuad()
	{
		Vector3 hitPointFix = Vector3.zero;
		// The ray stops at the character's origin, so only hits between camera and character
		// count.
		RaycastHit []hitsConvert = Physics.RaycastAll(Camera.main.transform.position, -Camera.main.transform.position + transform.position,
		                                              Vector3.Distance(Camera.main.transform.position, transform.position));
		GameObject notMyQuadrant = null;
		
		foreach (RaycastHit hit_Convert in hitsConvert)
		{
			if (hit_Convert.collider.gameObject.layer == 20) //convert
			{
				// Only layer-20 colliders that are direct children of this character are
				// candidates.
				if (hit_Convert.transform.parent == transform)
				{
					if (notMyQuadrant == null)
					{
						notMyQuadrant = hit_Convert.collider.gameObject;
						hitPointFix = hit_Convert.point;
					}
					else
					{
						// The stored hit is replaced when the new point is farther from the
						// camera, so the loop keeps the farthest matching hit.
						if (Vector3.Distance(hitPointFix, Camera.main.transform.position) <
						    Vector3.Distance(hit_Convert.point, Camera.main.transform.position))
						{
							notMyQuadrant = hit_Convert.collider.gameObject;
							hitPointFix = hit_Convert.point;
						}
					}
				}
			}
		}
		
		//quadrante no quadrado visivel
		if (notMyQuadrant != null)
		{
			// Every layer-20 child must have a Renderer.
			foreach (Transform child in transform)
			{
				if (child.gameObject.layer == 20)
					child.GetComponent<Renderer>().enabled = false;
			}
			
			transform.Find("curve01").GetComponent<Renderer>().enabled = true;
			transform.Find("curve01").GetComponent<Renderer>().sharedMaterial = notMyQuadrant.GetComponent<Renderer>().sharedMaterial;	
			// Mirrors and scales the position, e.g. a quadrant at local (0.5,0,0) puts curve01 at
			// (-0.75,0,0).
			transform.Find("curve01").localPosition = -1.5f * notMyQuadrant.transform.localPosition;
			transform.Find("curve01").rotation = notMyQuadrant.transform.rotation;
			// Both turns are about curve01's own axes, applied after copying the world rotation.
			transform.Find("curve01").Rotate(new Vector3(-90f,0f,0f));
			transform.Find("curve01").Rotate(new Vector3(0f,0f,-90f));
			
			// Y scale keeps its magnitude but takes the sign of the quadrant's x scale, e.g. y=2
			// and x=-1 gives -2.
			transform.Find("curve01").transform.localScale = new Vector3(
				transform.Find("curve01").transform.localScale.x,
				Mathf.Abs(transform.Find("curve01").transform.localScale.y) * (notMyQuadrant.transform.localScale.x / Mathf.Abs(notMyQuadrant.transform.localScale.x)),
				transform.Find("curve01").transform.localScale.z);	
		}
	}
}
