using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows a random word material, then loads the scene named in the "loading" key; words must not be
/// empty or indexing throws.
/// </summary>
public class Loading : MonoBehaviour
{

    public List<Material> words = new List<Material>();

    // Use this for initialization
    void Start()
    {
        int r = Random.Range(0, words.Count);
        GetComponent<Renderer>().sharedMaterial = words[r];
        // Loads synchronously in Start, so this scene is only visible for the frames before the
        // load completes.
        Application.LoadLevel(PlayerPrefs.GetString("loading"));
    }

    // Update is called once per frame
    void Update()
    {

    }
}
