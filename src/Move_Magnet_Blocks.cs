/*
 * Moves a block through its own CharacterController under the control of the PlayerMove p, and
 * only while p.body equals p.body02. An inactive block just falls, driven by its own decaying
 * jumpVelocity. An active block turns toward the camera-relative input, moves along its facing,
 * and copies p.jumpVelocity so that it jumps with the player. Start, when a CharacterController
 * exists, records every collider under "PlayerObject" and makes the block's controller ignore the
 * player's controller and child colliders. Each Move call is bracketed by disabling and then
 * re-enabling those recorded colliders.
 */
using UnityEngine;
using System.Collections.Generic;

public class Move_Magnet_Blocks : MonoBehaviour {

    private Vector3 moveInput = Vector3.zero;
    private Vector3 previousPosition = Vector3.zero;
    /// <summary>
    /// Only while this is true does player input move the block; it is set from outside.
    /// </summary>
    public bool activeBlock = false;
    /// <summary>
    /// Update does nothing until this is assigned.
    /// </summary>
    public PlayerMove p;
    /// <summary>
    /// Vertical speed; each frame's vertical displacement is jumpVelocity · 24 · smoothDeltaTime ·
    /// 4.
    /// </summary>
    private float jumpVelocity = 0;
    /// <summary>
    /// Filled once in Start and toggled as a whole by SetColliderActive.
    /// </summary>
    private List<Collider> playerCollider = new List<Collider>();

    //Inner Character Controller
    public CharacterController thisController;

    // Use this for initialization
    void Start () {
        // Without a CharacterController all setup is skipped, and Update then returns at once
        // because thisController stays null.
        if (GetComponent<CharacterController>() != null)
        {
            CharacterController thisController = GetComponent<CharacterController>();
            this.thisController = thisController;
            BoxCollider collider = GetComponent<BoxCollider>();
            // Keeps the block's own box from obstructing its controller.
            if (collider != null)
                Physics.IgnoreCollision(thisController, collider);
            // Requires an object named PlayerObject to exist in the scene, since the calls that
            // follow use it directly.
            GameObject refChar = GameObject.Find("PlayerObject");
            FindColliders(refChar.transform);
            CharacterController refController = refChar.GetComponent<CharacterController>();
            Physics.IgnoreCollision(thisController, refController);
            UpdateCollision(refChar);
        }
    }

       //Removes interactions with the player's children
    private void UpdateCollision(GameObject g)
    {
        // Walks every descendant depth-first; colliders that are disabled at Start are skipped, so
        // they still collide with the block if enabled later.
        foreach (Transform child in g.transform)
        {
            Collider childCollider = child.GetComponent<Collider>();
            CharacterController controller = GetComponent<CharacterController>();
            if (childCollider != null && childCollider.enabled)
            {
                Physics.IgnoreCollision(controller, childCollider);
            }
            UpdateCollision(child.gameObject);
        }
    }

    // Update is called once per frame
    void Update () {
        if (thisController == null)
            return;
        if (p == null)
            return;
        previousPosition = transform.position;
        // Every other body setting leaves the block completely still.
        if (p.body == p.body02)
        {
            //If not selected
            if (!activeBlock)
            {                
                //Free fall
                if (!thisController.isGrounded)
                {
                    Vector3 forward = transform.TransformDirection(new Vector3(0, 0, 0));
                    forward += new Vector3(0, jumpVelocity * 24, 0);
                    // Gravity lowers jumpVelocity by 0.1 · dt per frame until it passes −0.1; at
                    // 60 fps that takes about 60 frames from 0, and the block then falls about
                    // 0.16 units per frame.
                    if (jumpVelocity > -0.1f && activeBlock == false)
                    {
                        // The extra subtraction on an exact 0 keeps the value from resting there.
                        jumpVelocity -= 0.1f * Time.smoothDeltaTime;
                        if (jumpVelocity == 0)
                            jumpVelocity -= 0.1f * Time.smoothDeltaTime;
                    }
                    forward = forward * Time.smoothDeltaTime * 4;                  
                    //Ignore player collisions while moving child
                    if (p != null)
                        SetColliderActive(p.transform, false);
                    // The player's colliders are off during the move, so the player cannot block
                    // or be pushed by the block.
                    thisController.Move(forward);
                    //Restore player collisions
                    if (p != null)
                        SetColliderActive(p.transform, true);                    
                }
                // Inactive blocks stop here and never read input.
                return;
            }                    
            //Set movement based on user input
            moveInput = new Vector3(p.GetInputX(), 0, p.GetInputY());
            //Corrects movement intput based on user setting
            if (activeBlock)
                SnapAlignCharacterWithCamera();
            //Don't allow diagonal movement
            if (moveInput.x != 0 && moveInput.z != 0)
                moveInput = new Vector3(0, 0, Mathf.Abs(moveInput.x * moveInput.z));
            else if (moveInput.x == 0)
                moveInput = new Vector3(0, 0, Mathf.Abs(moveInput.z));
            else if (moveInput.z == 0)
                moveInput = new Vector3(0, 0, Mathf.Abs(moveInput.x));
            //Disable movement if not magnetized
            if (!activeBlock)
                moveInput = Vector3.zero;
            //Normalize 
            moveInput.Normalize();                     
            //Modify input based on player settings
            if (p.legs == p.legs03)
            {
                // With legs03 the active block moves at three times its normal speed.
                if (activeBlock)
                    moveInput = moveInput * 3;                
            }            
            //Choose Direction
            Vector3 forward2 = transform.TransformDirection(moveInput);
            //Get jump velocity from main player
            if (activeBlock)
                jumpVelocity = p.jumpVelocity;
            //If on Ground
            if (thisController.isGrounded)
            {
                //If selected
                if (activeBlock)
                {
                    //If jumping
                    if (jumpVelocity > 0)
                        forward2 += new Vector3(0, jumpVelocity * 24, 0);
                    else
                        forward2 = new Vector3(forward2.x, -0.01f, forward2.z);
                    // When not jumping, the small −0.01 push keeps the controller touching the
                    // ground, so isGrounded stays true after the next Move.
                    forward2 = forward2 * Time.smoothDeltaTime * 4;
                }
                //Force gravity
                else
                {
                    jumpVelocity = 0;
                    forward2 = new Vector3(forward2.x, -0.01f, forward2.z);
                }
            }//If not on ground
            else
            {
                //Check if jumping upside down
                if (p.head != p.head02)
                {
                    // In the air, vertical motion is applied only when p.head is not head02;
                    // otherwise the block moves only horizontally. Because an active block has
                    // just copied p.jumpVelocity, it follows the player's jump arc.
                    forward2 += new Vector3(0, jumpVelocity * 24, 0);
                    if (jumpVelocity > -0.1f && activeBlock == false)
                    {
                        jumpVelocity -= 0.1f * Time.smoothDeltaTime;
                        if (jumpVelocity == 0)
                            jumpVelocity -= 0.1f * Time.smoothDeltaTime;
                    }
                }
                // Converts the per-second vector into this frame's displacement, in the same way
                // as the grounded branch.
                forward2 = forward2 * Time.smoothDeltaTime * 4;                
            }     
            //Ignore player collisions while moving child
            if (p != null)
                SetColliderActive(p.transform, false);
            //Move!!
            thisController.Move(forward2);                
            //Restore player collisions
            if (p != null)
                SetColliderActive(p.transform, true);  
        }        
    }

    //Collects the colliders of the main player
    private void FindColliders(Transform g)
    {
        // A CharacterController is itself a Collider, so the same component can be added twice;
        // toggling it twice has no extra effect.
        if (g.GetComponent<CharacterController>() != null)
        {
            playerCollider.Add(g.GetComponent<CharacterController>());
        }
        if (g.GetComponent<Collider>() != null)
        {
            playerCollider.Add(g.GetComponent<Collider>());
        }
        foreach(Transform child in g)
        {
            FindColliders(child);
        }
    }

    //Turn on and off colliders for main player
    private void SetColliderActive(Transform g, bool on)
    {
        // Every recorded player collider is switched, whatever transform is passed in.
        foreach (Collider c in playerCollider)
        {
            c.enabled = on;
        }
    }

    //Collision Debug
    void OnControllerColliderHit(ControllerColliderHit h)
    {
        // Logs each controller hit except on objects named Ground.
        if (h.gameObject.name != "Ground")
            Debug.Log("hit = " + h.gameObject.name);
    }

    //World Child Concerted Control
    public void SnapAlignCharacterWithCamera()
    {
        //Default rotation
        Quaternion previousRotation = transform.rotation;
        // With no input, the rotation stays unchanged.
        Quaternion worldRotation = transform.rotation;
        //Rotate around world
        if (moveInput.z != 0 || moveInput.x != 0)
        {
            Vector3 rot = transform.eulerAngles;
            // Keeps the block's own tilt on x and z while taking the camera's yaw.
            worldRotation = Quaternion.Euler(rot.x, Camera.main.transform.eulerAngles.y, transform.eulerAngles.z);
            //Apply world-based rotation
            transform.rotation = worldRotation;
            //Check for additional input
            float additionalRotation = 0;
            // Negative z adds 180 to the yaw, turning the block to face backward.
            if (moveInput.z < 0)
                additionalRotation = 180;
            // Zero z gives ±90 from the sign of x; otherwise atan(x/z) is added. For example, x =
            // 1, z = −1 gives 180 − 45 = 135.
            if (moveInput.z == 0)
                additionalRotation += moveInput.x / Mathf.Abs(moveInput.x) * 90;
            else
                additionalRotation += Mathf.Atan(moveInput.x / moveInput.z) * Mathf.Rad2Deg;
            //Apply Additional world
            Vector3 rot2 = transform.eulerAngles;
            // The extra yaw is measured from the camera yaw that was just applied.
            worldRotation = Quaternion.Euler(rot2.x, transform.eulerAngles.y + additionalRotation, transform.eulerAngles.z);
            // A factor of 1 yields worldRotation exactly, so the turn is instant.
            transform.rotation = Quaternion.Lerp(previousRotation, worldRotation, 1.0f);
        }                
    }    
}
