/*
 * Runs a staged sequence keyed by index: wait 5 seconds, then ease the rotation toward (0, 0, 360)
 * until within 2 degrees, then drift along x and sway along z indefinitely.
 */
using UnityEngine;

public class Animation_End : MonoBehaviour {
	private float totalTime;
	private int index;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		totalTime+=Time.deltaTime;
		if(totalTime>5 && index==0)
		{
			index=1;
		}
		if(index==1)
		{
			// Each frame moves only 0.3 times deltaTime of the remaining angle, so the rotation
			// slows as it closes in.
			transform.rotation=Quaternion.Euler(Vector3.Lerp(transform.rotation.eulerAngles, new Vector3(0,0,360), .3f*Time.deltaTime));
			if(Vector3.Distance(transform.rotation.eulerAngles,new Vector3(0,0,360))<2)
			{
				index=2;
			}
		}
		else if(index==2)
		{
			transform.position+=(new Vector3(totalTime*.001f, 0, Mathf.Sin(totalTime)*.1f));
			transform.rotation=new Quaternion(Mathf.Sin(totalTime)*.1f,transform.rotation.y,transform.rotation.z,transform.rotation.w);
		}
	}
}
