using UnityEngine;

public class MouseFollow : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        //Moves the gameObject
        Vector2 mouseLoc = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Assigning through a Vector2 drops the camera's z, so the object sits at z = 0.
        gameObject.transform.position = mouseLoc;
        



    }



}
