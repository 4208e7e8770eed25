/*
 * Swaps the renderer's shared material through the animate list every 0.08 seconds, choosing the
 * next frame from the parent object's name and, for Legs and Body parents, from the PlayerMove
 * input read on that parent. Frames 0 to 3 form an idle loop and frames 4 to 11 a moving loop, so
 * Legs and Body lists need at least 12 materials.
 */
using UnityEngine;
using System.Collections.Generic;
public class AnimateTestKing : MonoBehaviour {
	/// <summary>
	/// Frame index carried between updates; it is also the index into animate.
	/// </summary>
	private int place;
	public List<Material> animate =new List<Material>();
	private bool outlineOn;
	private float timer;
	private float inputTimer;
	private float inputHoldTimer;
	private bool inputHoldHit;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(animate.Count>0){
			timer+=Time.deltaTime;
			if(timer >=0.08f){
		
				if(transform.parent.name.Contains("Legs")){
					// Movement counts when either input axis exceeds 0.2 in magnitude.
					if(Mathf.Abs(transform.parent.GetComponent<PlayerMove>().GetInputX())>.2f || Mathf.Abs(transform.parent.GetComponent<PlayerMove>().GetInputY())>.2f){
					
						place++;
	
						// The moving loop runs 4 to 11: after frame 11 the increment gives 12 and
						// wraps to 4, and an idle frame such as 2 becomes 3 and then jumps to 4.
						if(place ==12){
							place = 4;
						}else if(place<4)
							place =4;
					}else{
						if(place==0)place = 1;
						else if(place==1) place =2;
						else if(place==2) place = 3;
						else if(place == 3) place =0;
						else
						{
							place =0;
						}
					}
				}else if(transform.parent.name.Contains("Body")){
					if(Mathf.Abs(transform.parent.GetComponent<PlayerMove>().GetInputX())>.2f || Mathf.Abs(transform.parent.GetComponent<PlayerMove>().GetInputY())>.2f){
					
						place++;
	
						if(place ==12){
							place = 4;
						}else if(place<4)
							place =4;
					}else{
						if(place==0)place = 1;
						else if(place==1) place =2;
						else if(place==2) place = 3;
						else if(place == 3) place =0;
						else
						{
							place =0;
						}
					}
				}else if(transform.parent.name.Contains("Head")){
					// Head frames ignore input; with three or fewer materials the loop is 0, 1, 2,
					// so index 3 is never read.
					if(place ==0)place = 1;
					else if(place==1) place =2;
					else if(place==2 && animate.Count>3) place = 3;
					else if(place==2 && animate.Count<=3){ place = 0;}
					else if(place == 3) place =0;
					else
					{
						place =0;
					}
				}
					// Runs even when the parent name matches none of the cases, reapplying the
					// current frame.
					GetComponent<Renderer>().sharedMaterial = animate[place];
					timer = 0;
			}
		}
	}
	
	private void LoadUpdate(){
	}
}
