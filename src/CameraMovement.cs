/*
 * Eases the camera toward the player after all Update calls, closing 1/cameraOffset of the
 * remaining gap each frame and pinning z at -10.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
	public GameObject player;
	public int cameraOffset;
	Vector3 offset;

    void LateUpdate() 
    {
    	FollowWithEase();
    }

    void FollowWithEase()
    {
        Vector3 playerPos = player.transform.position;
        Vector3 cameraPos = transform.position;

        offset = cameraPos - playerPos;
        // Example: a gap of 8 with cameraOffset 4 moves the camera 2 units.
        cameraPos = cameraPos - offset/cameraOffset;
        cameraPos.z = -10;

        transform.position = cameraPos;
    }

}
