using UnityEngine;

public class Camera_Render_To_Texture : MonoBehaviour {
	public RenderTexture renderToTexture;
	public Renderer renderToObject;
	// Use this for initialization
	void Start () {
		if(renderToTexture==null){
			// A 2048×2048 texture with a 24-bit depth buffer and 4× MSAA is made only when none is
			// assigned.
			renderToTexture = new RenderTexture(2048,2048,24);
			renderToTexture.antiAliasing =4;
			GetComponent<Camera>().targetTexture = renderToTexture;
		}
		// An assigned texture is not attached to the camera here, and setting the shared material
		// affects all its users.
		if(renderToObject !=null)
			renderToObject.sharedMaterial.mainTexture = renderToTexture;
	}
	
	// Update is called once per frame
	void Update () {
	
		
	}
}
