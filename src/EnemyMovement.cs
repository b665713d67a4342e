/*
 * Moves an enemy that fills a 3x3 block of cells centred on its current cell. Start and MoveToCell
 * stamp that block with the enemy and mark it unwalkable. A move clears the block, follows the
 * PathFinding path one cell per step, re-stamps the block around the target, spends an action and
 * ends the turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyMovement : Movement
{
    public Enemy mEnemyScript;
    private TurnManager TM;
    
    void Start()
    {
        base.BaseStart();

        mCurrentCell.mEnemy = mEnemyScript;

        TM = FindObjectOfType<TurnManager>();

        GridMaker gmScript = GameObject.Find("GridManager").GetComponent<GridMaker>();       

        // Touches x-1..x+1 and y-1..y+1, so the centre cell must not sit on the grid edge or the
        // array indexing throws.
        for (int i = -1; i < 2; i++)
        {
            for (int j = -1; j < 2; j++)
            {
                gmScript.grid[mCurrentCell.mLocation.x + i, mCurrentCell.mLocation.y + j].mEnemy = mEnemyScript;
                gmScript.grid[mCurrentCell.mLocation.x + i, mCurrentCell.mLocation.y + j].mWalkable = false;
            }
        }
        
    }

    public override IEnumerator MoveToCell(GridCell target)
    {
        GridMaker gm = GameObject.Find("GridManager").GetComponent<GridMaker>();
        for (int i = -1; i < 2; i++)
        {
            for (int j = -1; j < 2; j++)
            {
                // The old footprint is cleared first so the enemy's own cells do not block its
                // path.
                gm.grid[mCurrentCell.mLocation.x + i, mCurrentCell.mLocation.y + j].mEnemy = null;
                gm.grid[mCurrentCell.mLocation.x + i, mCurrentCell.mLocation.y + j].mWalkable = true;
            }
        }
        
        GridCell[] path = pthFndr.FindPath(mGridManager.grid, mCurrentCell, target);
        for(int i = 0; i < path.Length; i++)
        {
            SetLocation(path[i].mLocation.x, path[i].mLocation.y);
            mGridManager.grid[path[i].mLocation.x, path[i].mLocation.y].ClearPrevious();
            // Step delay in seconds; an mMoveSpeed of 4 gives 0.25.
            yield return new WaitForSeconds(1 / GameManager.mInstance.mMoveSpeed);
        }

        for (int i = -1; i < 2; i++)
        {
            for (int j = -1; j < 2; j++)
            {
                gm.grid[target.mLocation.x + i, target.mLocation.y + j].mEnemy = mEnemyScript;
                gm.grid[target.mLocation.x + i, target.mLocation.y + j].mWalkable = false;
            }
        }
       
        mEnemyScript.DecrementRemainingActions();
        TM.EndTurn();
    }

    public override void Move(GridCell target)
    {
        StartCoroutine(MoveToCell(target));
    }
}
