using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Drives one menu screen. menu_elements and menu_state_elements are parallel lists, where entry i
/// of the states is entered when element i is chosen. Main_Menu calls UpdateMenu only while its
/// camera is in place.
/// </summary>
public class Main_Menu_Submenu : MonoBehaviour
{
    public List<GameObject> menu_elements = new List<GameObject>(); //Stores objects in order to from top - bottom
    public List<Main_Menu.MenuState> menu_state_elements = new List<Main_Menu.MenuState>(); //Stores next state in order from top - bottom
    public int currentIndex = 0;
    float timer = 0;
    // Use this for initialization
    void Start () {
    
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    //Updates current submenu
    public void UpdateMenu()
    {        
        UpdateSelected();                        
        //Mouse Input              
        UpdateMouseInput(); 
          
        //Keyboard/Joystick input
        UpdateButtonInput();       
    }
    //Deals with mouse input
    private void UpdateMouseInput()
    {
        //Updates for Mouse Input
        for (int i = 0; i < menu_elements.Count; i++)
        {
            // The ray is rebuilt inside the loop but does not depend on i. The last element hit
            // under the cursor wins the selection.
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit[] hits;
            hits = Physics.RaycastAll(ray);
            foreach (RaycastHit hit in hits)
            {
                if (hit.collider.transform == menu_elements[i].transform)
                {
                    currentIndex = i;
                }
            }
        }
        //Switching states for Mouse Input
        if (Input.GetMouseButtonDown(0))
        {
            // A click uses whatever index is current, even when the cursor is over no element.
            Main_Menu.currentState = menu_state_elements[currentIndex];
            UpdateNoneSelected();
        }
    }
    //Deals with button input
    private void UpdateButtonInput()
    {
        //Updates for Button Input         
        timer += Time.deltaTime;
        // The 0.2 s timer repeats moves while the axis is held; the index stays within 0..Count-1.
        if ((Input.GetAxis("Vertical") > 0 || Input.GetAxis("Horizontal") < 0) && timer > 0.2f)
        {
            if (currentIndex > 0)
                currentIndex -= 1;
            timer = 0;
        }
        else if ((Input.GetAxis("Vertical") < 0 || Input.GetAxis("Horizontal") > 0) && timer > 0.2f)
        {
            if (currentIndex < menu_elements.Count-1)
                currentIndex += 1;
            timer = 0;
        }
        else if (Input.GetButton("Select"))
        {
            Main_Menu.currentState = menu_state_elements[currentIndex];
            UpdateNoneSelected();
        }
        else if (Input.GetButton("Back"))
        {
            // Back always returns to the title, whatever screen this is.
            Main_Menu.currentState = Main_Menu.MenuState.Title;
            UpdateNoneSelected();
        }
    }
    //Neccessary Visual Cues for selected boxes
    private void UpdateSelected()
    {
        for (int i = 0; i < menu_elements.Count; i++)
        {
            if (i != currentIndex)
            {
                // sharedMaterial changes the material asset, so any other object sharing that
                // material changes colour too.
                menu_elements[i].GetComponent<Renderer>().sharedMaterial.color = Color.black;
            }
            else
            {
                menu_elements[i].GetComponent<Renderer>().sharedMaterial.color = Color.green;
            }
        }
    }
    //Helper function to unselect all menu options
    private void UpdateNoneSelected()
    {
        for (int i = 0; i < menu_elements.Count; i++)
        {
            menu_elements[i].GetComponent<Renderer>().sharedMaterial.color = Color.black;
        }
    }
}
