/*
 * Once triggered, every 0.08 s it deactivates the current listed object and activates the next,
 * stopping when the last one is active.
 */
using UnityEngine;
using System.Collections.Generic;

public class Trigger_Break_Wall : MonoBehaviour {
	
	public bool open = false;
	public List<GameObject> listOfObjects = new List<GameObject>();
	private int index = 0;
	private float totalTime = 0;
	
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
		if(open)
		{
			totalTime += Time.deltaTime;
			if(totalTime >= 0.08F)
			{
				totalTime = 0;
				// Index 0 is assumed to be the visible one; empty or one-item lists do nothing.
				if(index < listOfObjects.Count-1)
				{
					listOfObjects[index].SetActive(false);
					index++;
					listOfObjects[index].SetActive(true);
				}
			}
		}
	}
	
	void OnTriggerEnter(Collider c)
	{
		// Only a PlayerMove whose body is body03 opens it.
		if(c.transform.GetComponent<PlayerMove>() != null)
			if (c.transform.GetComponent<PlayerMove>().body == c.transform.GetComponent<PlayerMove>().body03)
				open = true;
	}
}
