/*
 * Start gives both renderers their own material copies set to white. On entry it stops turn_off's
 * particle emission and marks p.powerup_available[turn_on] true. Both materials then darken
 * together.
 */
using UnityEngine;

public class Trigger_Powerup : MonoBehaviour {

	
	public PlayerMove p;
	public GameObject turn_off;
	public int turn_on = 0;
	public GameObject powerup_texture_ob;
	public GameObject powerup_texture_ob2;
	private Material powerup_texture;
	private Material powerup_texture2;
	
	// Use this for initialization
	void Start () {
		// Both texture objects must be assigned with Renderers, or Start throws.
		powerup_texture_ob.GetComponent<Renderer>().material = (Material)Instantiate(powerup_texture_ob.GetComponent<Renderer>().material);
		powerup_texture = powerup_texture_ob.GetComponent<Renderer>().material;
		powerup_texture.color = Color.white;
		
		powerup_texture_ob2.GetComponent<Renderer>().material = (Material)Instantiate(powerup_texture_ob2.GetComponent<Renderer>().material);
		powerup_texture2 = powerup_texture_ob2.GetComponent<Renderer>().material;
		powerup_texture2.color = Color.white;
	}
	
	private bool powerup_texture_toblack = false;
	
	// Update is called once per frame
	void Update () {
		if(powerup_texture_toblack)
		{
			if(powerup_texture.color.r > 0)
			{
				var c = powerup_texture.color;
				// 0.004 per frame, not per second, so fading from white takes about 250 frames.
				c = new Color(c.r - 0.004F,c.g - 0.004F,c.b - 0.004F);
				powerup_texture.color = c;
				// The second material copies the first's colour, so both stay identical.
				powerup_texture2.color = c;
			}
		}
	}
	
	void OnTriggerEnter(Collider c) {
		if(turn_off != null)
			turn_off.GetComponent<ParticleSystem>().enableEmission = false;
		if(p != null)
			p.powerup_available[turn_on] = true;
		
		if(powerup_texture != null)
		{
			powerup_texture_toblack = true;
		}
	}
}
