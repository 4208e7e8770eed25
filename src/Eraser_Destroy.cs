/*
 * Each frame walks every object in l and all of its descendants. It hides any active object that
 * has a renderer and whose centre, in the x-z plane, lies within half its world x scale of this
 * object, then spawns boom_prefab there, flattened to zero z scale.
 */
using UnityEngine;
using System.Collections.Generic;

public class Eraser_Destroy : MonoBehaviour {
	public List<GameObject> l =new List<GameObject>();
	public GameObject boom_prefab;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		foreach(GameObject g in l){
			Check(g.transform);
		}
		
	}
	
	private void Check(Transform t){
		
		Vector2 group = new Vector2(t.position.x,t.position.z);
		// The Vector2 becomes a Vector3 with z of 0, so a still holds the x-z position.
		Vector3 a = new Vector2(transform.position.x,transform.position.z);
		if(Vector2.Distance(group,a)< t.lossyScale.x*.5f && t.GetComponent<Renderer>()!=null && t.gameObject.activeSelf){
			
			t.gameObject.SetActive(false);
			GameObject p = (GameObject)Instantiate(boom_prefab);
			p.transform.position=t.position;
			p.transform.localScale=t.lossyScale;
			p.transform.localScale=new Vector3(p.transform.localScale.x,p.transform.localScale.y,0);
		}


		// Recursion continues into the children even after their parent was hidden.
		foreach(Transform child in t)
		{
			Check(child);
		}
		
	}
	void OnTriggerEnter(Collider c) {
	}
	
}
