/*
 * Spawns a damage popup showing 300 at the world origin on start and on each left click.
 */
using UnityEngine;

public class Testing : MonoBehaviour
{
    private void Start()
    {
        DamagePopup.Create(Vector3.zero, 300);
    }
    private void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            DamagePopup.Create(Vector3.zero, 300);
           
        }
    }
    
}
