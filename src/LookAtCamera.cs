using UnityEngine;

public class LookAtCamera : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Turns the object's forward axis toward the camera every frame; it needs a camera tagged
        // MainCamera.
        transform.LookAt(Camera.main.transform.position);
    }
}
