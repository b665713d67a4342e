/*
 * Shared health and action counters for the player and enemy characters, with each subclass
 * deciding through DecrementHealth how damage lands.
 */
using UnityEngine;

public abstract class Character : MonoBehaviour
{
    public int mHealth;
    public int mMaxHealth;
    public int mNumberOfActions;
    [SerializeField]
    private int mNumberOfRemainingActions;

    private void Awake()
    {
        // Filled in Awake so that scripts reading the count in their first Update see the full
        // budget.
        mNumberOfRemainingActions = mNumberOfActions;
    }

    public void DecrementRemainingActions()
    {
        // Nothing here stops the count from going below zero.
        mNumberOfRemainingActions--;
    }

    public int GetRemainingActions()
    {
        return mNumberOfRemainingActions;
    }

    public int GetMaxActions()
    {
        return mNumberOfActions;
    }

    public void ResetRemainingActions()
    {
        mNumberOfRemainingActions = mNumberOfActions;
    }

    public void ResetHealth()
    {
        mHealth = mMaxHealth;
    }

    public void Heal(int HP)
    {
        // Heal clamps at mMaxHealth: at 8 of 10, Heal(5) gives 10 and Heal(1) gives 9.
        if (mHealth + HP > mMaxHealth) 
        {
            mHealth = mMaxHealth;

        }
        else mHealth += HP;
    }

    public abstract void DecrementHealth(int damageTaken);

   

}
