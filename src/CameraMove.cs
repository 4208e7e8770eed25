using UnityEngine;

public class CameraMove : MonoBehaviour {
	private float totalTime;
	private float wait =5;
	public Vector3 moveThere =Vector3.zero;
	public Vector3 rotateThere =Vector3.zero;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		totalTime+=Time.deltaTime;
		// Motion starts only after 5 seconds; moveThere and rotateThere are per-second rates
		// scaled by frame time.
		if(totalTime>wait)
		{
		transform.Translate(moveThere*Time.deltaTime);
		transform.Rotate(rotateThere*Time.deltaTime);

		}
	}
}
