/*
 * Swaps this renderer's shared material between m1 and m2 once more than 0.2 seconds have passed
 * since the last swap, starting with m1.
 */
using UnityEngine;

public class Loading_Animation : MonoBehaviour
{
    public Material m1;
    public Material m2;

    float totalTime = 0f;
    int index = 0;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        totalTime += Time.deltaTime;
        if(totalTime > 0.2f)
        {
            if (index % 2 == 0)
            {
                GetComponent<Renderer>().sharedMaterial = m1;
            }
            else
            {
                GetComponent<Renderer>().sharedMaterial = m2;
            }

            index++;
            // Resetting to zero drops any time past 0.2, so each swap falls on the frame that
            // crosses the limit.
            totalTime = 0f;
        }
    }
}
