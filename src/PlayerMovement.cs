using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// This class inherits from the movement class
public class PlayerMovement : Movement
{
    public Player mPlayerScript;
    private void Start()
    {
        BaseStart();
    }
    // Overrides the base MoveToCell method since we don't want moveToCell running at the same time for each character
    // Overrides the base class MoveToCell to work methods instead of instant movement
    // Moves only up, down, left, or right
    public override IEnumerator MoveToCell(GridCell target)
    {
        // The path leaves out the current cell, so the first step is one cell away.
        GridCell[] path = pthFndr.FindPath(mGridManager.grid, mCurrentCell, target);
        if (path.Length > 0 &&  mPlayerScript.GetRemainingActions() > 0)
        {
            Debug.Log(path[path.Length-1].name);
            for (int i = 0; i < path.Length  ; i++)
            {
                SetLocation(path[i].mLocation.x, path[i].mLocation.y);
                mGridManager.grid[path[i].mLocation.x, path[i].mLocation.y].ClearPrevious();
                // Each step takes 1 / mMoveSpeed seconds, so a speed of 4 gives 0.25 s per cell.
                yield return new WaitForSeconds(1f / GameManager.mInstance.mMoveSpeed);

            }
           
            // The whole walk costs one action whatever its length.
            mPlayerScript.DecrementRemainingActions();
        }
    }
    public override void Move(GridCell target)
    {
        StartCoroutine(MoveToCell(target));
    }
}
