/*
 * Scales this object's x size every frame to the player's health fraction, keeping y and z at
 * their starting size.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour
{
    private Character mCharacter;
    private Vector3 mInitialSize;

    public Player player;
    void Start()
    {
        mCharacter = player;
        mInitialSize = gameObject.transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
        UpdateScale();
    }

    public void UpdateScale()
    {
        // Example: 30 of 40 health gives 0.75 of the initial width.
        float percent = (float)mCharacter.mHealth / (float)mCharacter.mMaxHealth;

        Vector3 scale = new Vector3(mInitialSize.x * percent, mInitialSize.y, mInitialSize.z);
        transform.localScale = scale;

        Debug.Log("Health Remaining: " + percent + "%");
    }
}
