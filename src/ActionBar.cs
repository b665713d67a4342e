/*
 * Shrinks this object's x scale every frame to the player's share of remaining actions, keeping y
 * and z at their starting size.
 */
using UnityEngine;

public class ActionBar : MonoBehaviour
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
        // Example: 2 of 4 actions left gives 0.5, so x becomes half its initial value.
        float percent = (float)mCharacter.GetRemainingActions() / (float)mCharacter.GetMaxActions();

        Vector3 scale = new Vector3(mInitialSize.x * percent, mInitialSize.y, mInitialSize.z);
        transform.localScale = scale;

        Debug.Log("Health Remaining: " + percent + "%");
    }
}
