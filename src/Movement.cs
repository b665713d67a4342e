/*
 * Base for grid-bound movers: it tracks the grid coordinate and current cell and snaps the
 * transform onto a cell's position. Subclasses call BaseStart from their Start, after the grid is
 * filled, and implement moving along a path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class Movement : MonoBehaviour
{
    public Vector2Int mLocation;
    public Vector2Int mStartingLocation;

    protected GridCell mCurrentCell;
    public GridMaker mGridManager;
    protected PathFinding pthFndr;

    public abstract IEnumerator MoveToCell(GridCell target);
    public abstract void Move(GridCell target);

    protected void BaseStart()
    {
        mLocation = mStartingLocation;
        SetLocation(mStartingLocation.x, mStartingLocation.y);

        mCurrentCell = mGridManager.grid[mStartingLocation.x, mStartingLocation.y];

        pthFndr = new PathFinding();
    }

    public void SetLocation(int x, int y)
    {
        mLocation = new Vector2Int(x, y);

        mCurrentCell = mGridManager.grid[x, y];

        gameObject.transform.position = mCurrentCell.transform.position;
    }

    public GridCell GetCurrentCell()
    {
        return mCurrentCell;
    }

    private void OnValidate()
    {
        if (mGridManager == null) return;
        // Editor-time clamp: a value below 1 or above gridSize resets to 1, so x = 12 on a width
        // of 10 becomes 1.
        if (mStartingLocation.x < 1 || mStartingLocation.x > mGridManager.gridSize.x)
        {
            mStartingLocation.x = 1;
        }

        if (mStartingLocation.y < 1 || mStartingLocation.y > mGridManager.gridSize.y)
        {
            mStartingLocation.y = 1;
        }
    }

}
