using UnityEngine;

/// <summary>
/// Third-person camera on the main camera. It follows PlayerMove.Instance, turns around it with the
/// mouse and reads the pause menu's camera settings every frame, so a change applies at once.
/// </summary>
public class TP_Camera : MonoBehaviour {
	public bool move = true;
	public bool endLevel = false;
	private float yaw = 0;
	private float pitch = 20;
	private float minPitch = -10;
	private float maxPitch = 70;
	// Degrees per second at full mouse speed with cameraMove 1.
	private float turnSpeed = 300;
	private float distance = 12;

	// Use this for initialization
	void Start () {
		yaw = transform.eulerAngles.y;
	}
	
	// Update is called once per frame
	void Update () {
		// PlayerMove sets Instance in its Start; until then there is nothing to follow.
		if (PlayerMove.Instance == null)
			return;
		Transform player = PlayerMove.Instance.transform;
		if (endLevel)
		{
			// The ending only watches the player walk off.
			transform.LookAt(player.position);
			return;
		}
		if (!move)
			return;
		// The defaults are PauseMenuManager's, for a missing key.
		int cameraX = PlayerPrefs.GetInt("cameraX", 1);
		int cameraY = PlayerPrefs.GetInt("cameraY", 1);
		float cameraMove = PlayerPrefs.GetFloat("cameraMove", 0.5f);
		float cameraZoom = PlayerPrefs.GetFloat("cameraZoom", 0.5f);
		yaw += Input.GetAxis("Mouse X") * cameraX * cameraMove * turnSpeed * Time.deltaTime;
		pitch = Helper.ClampAngle(pitch - Input.GetAxis("Mouse Y") * cameraY * cameraMove * turnSpeed * Time.deltaTime, minPitch, maxPitch);
		// A larger cameraZoom sits farther back: 0.1 is 1.2 units behind the player, 1 is 12.
		transform.position = player.position + Quaternion.Euler(pitch, yaw, 0) * new Vector3(0, 0, -distance * cameraZoom);
		transform.LookAt(player.position);
	}
}
