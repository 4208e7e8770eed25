using UnityEngine;

public class GUI_Move : MonoBehaviour {
	public enum Movement {Left,Right,Up,Down,LeftUp,RightUp,LeftDown,RightDown}
	public Movement thisMove;
	public bool isPressed;
	private float overTimer;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		overTimer+=Time.deltaTime;
		// isPressed stays true for 0.15 s after the last frame a mouse button was held over this
		// object.
		if(overTimer>.15f)
			isPressed = false;
	}
	
	void OnMouseOver() {
		if(Input.GetMouseButton(0) || Input.GetMouseButton(1)){
			isPressed =true;
			overTimer=0;
		}
	}
}
