/*
 * Central singleton that turns grid clicks into player moves, attacks or light placement according
 * to the current mode flags. Awake registers the instance and fills the grid before any Start
 * runs, so cells and movers can look both up. Update works out whose turn it is from the
 * TurnManager, and each Set method switches on one mode and the other two off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class GameManager : MonoBehaviour
{
    public static GameManager mInstance;

    public TurnManager mTurnManager;
    public bool mPlayerTurn;
    public bool mPlayerMoving = true;

    public GameObject mPlayerObject;
    public GridMaker mGridMaker;
    public GameObject mLightPrefab;
    private Player mPlayerScript;
    private PlayerMovement mPlayerMovement;
    public bool mPlayerAttacking;
    public bool mPlayerPlacingLight;

    public int mTravelDistance;
    public float mMoveSpeed;

    public AudioSource meleeSource;
    public AudioClip meleeClip;

    public AudioSource rangedSource;
    public AudioClip rangedClip;

    public AudioSource flashlightSource;
    public AudioClip flashlightClip;


    public Transform pfDamagePopup;

    void Awake()
    {
        // A second instance only logs an error; the first one stays in mInstance.
        if (mInstance != null)
        {
            Debug.LogError("Multiple GameManagers");
        }
        else mInstance = this;

        // The grid is filled here in Awake because movers read grid cells from their Start
        // methods.
        mGridMaker.FillGrid();

        mPlayerScript = mPlayerObject.GetComponent<Player>();
        mPlayerMovement = mPlayerObject.GetComponent<PlayerMovement>();
    }

    // Update is called once per frame
    void Update()
    {
        int turnNumber = mTurnManager.GetTurnNumber();
        // Turn 0 belongs to the player; during any other turn the player's action count is
        // refilled every frame, so it is full when turn 0 returns.
        if (turnNumber == 0)
        {
            mPlayerTurn = true;
        }
        else
        {
            mPlayerTurn = false;
            mPlayerScript.ResetRemainingActions();
        }

        if (!mPlayerTurn) mPlayerScript.ResetRemainingActions();
    }

    public void MovePlayer(GridCell cell, GridCell target)
    {
        // Moving needs only one remaining action, and the coroutine runs on this object.
        if (mPlayerScript.GetRemainingActions() > 0)
        {
            StartCoroutine(mPlayerMovement.MoveToCell(target));
        }
    }

    public Vector2Int GetPlayerLocation()
    {
        return mPlayerMovement.mLocation;
    }

    public void TranslateGridSelection(GridCell cell)
    {
        // Checked first: while moving mode is on, a free cell strictly closer than mTravelDistance
        // wins, so a travel distance of 3 allows 2.9 but not 3.
        if (cell.mEnemy == null && cell.CalculateDistanceToPlayer() < mTravelDistance && mPlayerMoving)
        {
            MovePlayer(mPlayerMovement.GetCurrentCell(), cell);
        }
        else if (mPlayerAttacking)
        {
            // Only one attack kind fires, checked in the order ranged, elemental, melee.
            if (mPlayerScript.mRangedAttack)
            {
                // Ranged attacks hit a ring beyond elemental reach: with elemental 2 and ranged 5,
                // distances over 2 and up to 5 are accepted.
                if (cell.CalculateDistanceToPlayer() > mPlayerScript.mElementalDistance && cell.CalculateDistanceToPlayer() <= mPlayerScript.mRangedDistance)
                {
                    mPlayerScript.RangedAttack(cell);
                    rangedSource.clip = rangedClip;
                    rangedSource.Play();
                }
            }
            else if (mPlayerScript.mElementalAttack)
            {
                if (cell.CalculateDistanceToPlayer() <= mPlayerScript.mElementalDistance)
                {
                    mPlayerScript.ElementalAttack(cell);
                }
            }
            else if (mPlayerScript.mMeleeAttack)
            {
                // Melee also needs an enemy standing on the clicked cell.
                if (cell.CalculateDistanceToPlayer() <= mPlayerScript.mMeleeDistance && cell.mEnemy != null)
                {
                    mPlayerScript.MeleeAttack(cell);
                    meleeSource.clip = meleeClip;
                    meleeSource.Play();
                }
            }
        }
        else if(mPlayerPlacingLight)
        {
            if (mPlayerScript.GetRemainingActions() > 0)
            {
                // The light is placed at the cell's localPosition, and each light costs one
                // action.
                Instantiate(mLightPrefab, cell.gameObject.transform.localPosition, Quaternion.identity);
                Debug.Log(cell.gameObject.name);
                flashlightSource.clip = flashlightClip;
                flashlightSource.Play();
                mPlayerScript.DecrementRemainingActions();
            }
            
        }
    }

    public IEnumerator PerformActions()
    {
        // Waits one frame and then ends.
        yield return null;
    }

    public int GetPlayerRangedDistance()
    {
        return mPlayerScript.mRangedDistance;
    }

    public int GetPlayerElementalDistance()
    {
        return mPlayerScript.mElementalDistance;
    }

    public int GetPlayerMeleeDistance()
    {
        return mPlayerScript.mMeleeDistance;
    }

    public void ToggleAttackMove()
    {
        // Flips attack and move independently and leaves light placement unchanged.
        mPlayerAttacking = !mPlayerAttacking;
        mPlayerMoving = !mPlayerMoving;
    }

    public void SetAttacking()
    {
        // Does nothing if already attacking.
        if(mPlayerAttacking == false)
        {
            mPlayerAttacking = true;
            mPlayerMoving = !mPlayerAttacking;
            mPlayerPlacingLight = !mPlayerAttacking;
        }
    }

    public void SetMoving()
    {
        if (mPlayerMoving == false)
        {
            mPlayerMoving = true;
            mPlayerAttacking = !mPlayerMoving;
            mPlayerPlacingLight = !mPlayerMoving;
        }
    }

    public void SetPlacingLight()
    {
        if (mPlayerPlacingLight == false)
        {
            mPlayerPlacingLight = true;
            mPlayerAttacking = !mPlayerPlacingLight;
            mPlayerMoving = !mPlayerPlacingLight;
        }
    }
}
