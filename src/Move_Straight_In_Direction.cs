using UnityEngine;

/// <summary>
/// Each frame's step grows with elapsed time, so the object accelerates. At 2 s, a frame moves
/// twice movePosition.
/// </summary>
public class Move_Straight_In_Direction : MonoBehaviour {
	private float totalTime = 0.0f;
	public float moveSpeed = 1;
	public Vector3 movePosition = new Vector3(0.0001f, 0, 0);
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		totalTime += Time.deltaTime;
		transform.position += movePosition * totalTime;
	}
	
}
