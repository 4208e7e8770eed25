/*
 * Moves the object along listOfPath, where listOfPathTime gives the elapsed time at which each
 * node is reached, and both lists need matching counts. Between nodes, the position is slerped by
 * the fraction of the segment time that has passed, and the rotation's x component wobbles with a
 * sine. Once the last node is reached the path is cleared, and after that the object drifts along
 * x with a sideways sine sway.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pencil_Animation : MonoBehaviour {
	private float totalTime;
	private int currentPathNode;
	public List<Vector3> listOfPath = new List<Vector3>();
	public List<double> listOfPathTime = new List<double>();
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		totalTime += Time.deltaTime;
		if(listOfPath.Count == 0){
			transform.position += new Vector3(totalTime * 0.001f, 0, Mathf.Sin(totalTime) * 0.1f);
			transform.rotation = new Quaternion(Mathf.Sin(totalTime) * 0.1f, transform.rotation.y, transform.rotation.z, transform.rotation.w);
		}else{
			if(currentPathNode+1 < listOfPath.Count){
				// On the frame a node's time passes, only the index advances and the position is
				// left unchanged.
				if(totalTime >= listOfPathTime[currentPathNode+1]){
					currentPathNode += 1;
				}else{
					// For example, node times 0 and 2 with totalTime 0.5 give a factor of 0.25.
					transform.position = Vector3.Slerp(listOfPath[currentPathNode], listOfPath[currentPathNode+1], (float)((totalTime-listOfPathTime[currentPathNode])/(listOfPathTime[currentPathNode+1]-listOfPathTime[currentPathNode])));
						transform.rotation = new Quaternion(Mathf.Sin(totalTime) * 0.1f, transform.rotation.y, transform.rotation.z, transform.rotation.w);
				}
				
			}else{
				listOfPath.Clear();
			}
			
		}
	}
}
