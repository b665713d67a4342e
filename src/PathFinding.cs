using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// A* search over a 4-connected grid. Scores are read from each cell's previous-node links, so
/// those links must be clear when a search starts. RecunstructPath clears them once a path is
/// found, and FindPath clears them when none is.
/// </summary>
public class PathFinding
{
    private List<GridCell> mOpenNodes;
    private List<GridCell> mClosedNodes;
    private List<GridCell> mNeighbors;
    // Pulls the table
    // Parameters: GridCell[,] grtid - the plaing field
    //             GridCell startingNode - the starting point for the character
    //             GridCell endNode - where the you want the character to move to
    //Returns the 1d array of the nodes - if it is empty then it does not work
    //Can see the shortest path - used for moving, enemies, and other characters
    public GridCell[] FindPath(GridCell[,] grid, GridCell startingNode, GridCell endNode)
    {
        // These are fresh lists on each call. GetNeighbors reads mOpenNodes and mClosedNodes, so
        // they must be set before it runs.
        mOpenNodes = new List<GridCell>();
        mClosedNodes = new List<GridCell>();
        mNeighbors = new List<GridCell>();

        GridCell currentNode = startingNode;
        mOpenNodes.Add(currentNode);
        // loops through the process of A star
        // starts at our starting point, gets the lowest f cost neighbor, finds the next lowest one and so
        // At the end - returns the path
        while (mOpenNodes.Count > 0)
        {
            //gets the cell with the lowest fcost
            currentNode = GetLowestFCostNode(mOpenNodes, startingNode, endNode);
            //If we reach the end node then we reconstruct the path
            if (currentNode == endNode)
            {
                // The returned path leaves out startingNode and ends with endNode.
                return RecunstructPath(startingNode, endNode, grid);
            }
            mClosedNodes.Add(currentNode);
            mOpenNodes.Remove(currentNode);

            //Gets the neighbors 
            mNeighbors = GetNeighbors(grid, currentNode, endNode);

            //Ittirates through the neighbors
            foreach (GridCell neighbor in mNeighbors)
            {
                //calcualte the gScore
                //this is the Distance of the current node + existtng Movement Cost
                float gScore = currentNode.CalculateDistanceToCell(neighbor) + CalculateGScore(startingNode, currentNode);

               
                // The link is set before the comparison, so CalculateGScore below measures the
                // route through currentNode.
                neighbor.SetPreviousNode(currentNode);

                //compares the new pathway's gs with the existing pathway
                if (gScore <= CalculateGScore(startingNode, neighbor))
                {

                    //Tellss us how we got to this node
                    neighbor.SetPreviousNode(currentNode);

                    // GetNeighbors already skips open and closed cells, so each cell joins the
                    // open list at most once.
                    if (!mClosedNodes.Contains(neighbor))
                    {
                        mOpenNodes.Add(neighbor);
                    }

                    
                }

            }
        }
        Debug.Log("Path Not Found");
        foreach (var item in grid) item.ClearPrevious();
        // An empty array means no route was found. Callers check Length before using the path.
        return new GridCell[0];
    }
    // get the surrounding cells relative the current cell
    // if theres a wall then its not considered one of the neighbors
    public List<GridCell> GetNeighbors(GridCell[,] grid, GridCell currentCell, GridCell endNode)
    {

        // Checks run in the order left, y - 1, right, y + 1. Diagonals are never returned, and
        // cells already in the open or closed list are skipped.
        List<GridCell> neighbors = new List<GridCell>();

        // mLocation is cast straight to array indices, so it must equal the cell's position in
        // grid.
        Vector2 currentNodeLoc = currentCell.mLocation;

        //Checks to see if you are on the left side of the board
        if (currentNodeLoc.x > 0)
        {
            //Target node = the cell you want to get to
            GridCell targetNode = grid[(int)currentNodeLoc.x - 1, (int)currentNodeLoc.y];

            //Checks if cell has already been searched
            if (CheckList(targetNode, mOpenNodes) == false && CheckList(targetNode, mClosedNodes) == false)
            {
                //Checks for walls
                if (targetNode.mWalkable)
                {
                    neighbors.Add(targetNode);
                }
            }
        }

        // Checks if you are at the top
        if (currentNodeLoc.y > 0)
        {

            GridCell targetNode = grid[(int)currentNodeLoc.x, (int)currentNodeLoc.y - 1];

            //Checks if cell has already been searched
            if (CheckList(targetNode, mOpenNodes) == false && CheckList(targetNode, mClosedNodes) == false)
            {
                //Checks for walls
                if (targetNode.mWalkable)
                {
                    neighbors.Add(targetNode);
                }
            }
        }


        //Checks if you are outside the right bounds
        if (currentNodeLoc.x < grid.GetLength(0) - 1)
        {
           
            GridCell targetNode = grid[(int)currentNodeLoc.x + 1, (int)currentNodeLoc.y];

            //Checks if cell has already been searched
            if (CheckList(targetNode, mOpenNodes) == false && CheckList(targetNode, mClosedNodes) == false)
            {
                //Checks for walls
                if (targetNode.mWalkable)
                {
                    neighbors.Add(targetNode);
                }
            }
        }

        //Checks if you are outside the bottom bounds
        if (currentNodeLoc.y < grid.GetLength(1) - 1)
        {
            
            GridCell targetNode = grid[(int)currentNodeLoc.x, (int)currentNodeLoc.y + 1];

            //Checks if cell has already been searched
            if (CheckList(targetNode, mOpenNodes) == false && CheckList(targetNode, mClosedNodes) == false)
            {
                //Checks for walls
                if (targetNode.mWalkable)
                {
                    neighbors.Add(targetNode);
                }
            }
        }

        return neighbors;
    }
    //Checks the node to see if it has been searched already
    private bool CheckList(GridCell cell, List<GridCell> list)
    {
        // This is a linear scan, so each check costs the length of the list.
        foreach (GridCell node in list)
        {
            if (cell == node)
            {
                return true;
            }
        }
        return false;
    }
    // gets the LOWEST f cost node from the adjacent grid cells
    // Will move to a smaller f cost over a lower g cost
    private GridCell GetLowestFCostNode(List<GridCell> list, GridCell startNode, GridCell endNode)
    {
        float lowestFCost = float.MaxValue;
        GridCell lowestCostNode = null;

        // get the hueristic of the overall destination node and the remaining distance to the enemy node from the closedNodes
        foreach (GridCell cell in list)
        {
            // f = g + h. A cell 3 links from the start and 4 cells from the end scores 7.
            float fCost = CalculateGScore(startNode, cell) + CalculateRemainingDistance(endNode, cell);

            //Checks if the fCost is less than the fCost + distance = to new node
            //Sets the cell as the lowestCostNode
            if (fCost < lowestFCost)
            {
                // The strict less-than above keeps the earliest cell in the list when scores tie.
                lowestFCost = fCost;
                lowestCostNode = cell;
            }
        }
        //returns the next best path
        return lowestCostNode;
    }
    //Reconstructs the path  - taking the end node and then connects the shortest path to the beginning node
    private GridCell[] RecunstructPath(GridCell startNode, GridCell endNode, GridCell[,] grid)
    {
        List<GridCell> list = new List<GridCell>();
        var currentNode = endNode;

        // startingNode has no previous node, so the walk stops before adding it.
        while (currentNode.GetPreviousNode() != null)
        {
            list.Add(currentNode);
            currentNode = currentNode.GetPreviousNode();
        }
        if (list.Count > 0) Debug.Log(list[0].name);
        //returns the array in its reverse order 
        var path = new GridCell[list.Count];
        // This reverses the end-first order: [end, b, a] becomes [a, b, end].
        for (int i = 0; i < list.Count; i++)
        {
            path[i] = list[list.Count - i - 1];
        }

        //clears the grid path
        foreach (var item in grid)
        {
            // Every link is cleared after the path is copied, so the next search starts with no
            // stale g scores.
            item.ClearPrevious();

        }

        if (path.Length > 0) Debug.Log(path[path.Length - 1].name);
        return path;

    }
    // Calculates the g score of the two nodes - gets the each of the nodes you are jumping between to see the optimal path
    public float CalculateGScore(GridCell startingNode, GridCell current)
    {
        GridCell node = current;
        float distance = 0;
        // Each link counts as 1 whatever its distance. The chain must end at a cell with no
        // previous node, or this loop never returns.
        while (node.GetPreviousNode() != null)
        {
            distance++;
            node = node.GetPreviousNode();
        }

        return distance;
    }

    //calculates the remaining distance between two points 
    public float CalculateRemainingDistance(GridCell start, GridCell end)
    {
        float distance = 0;
        Vector2 startValue = start.mLocation;
        Vector2 endVal = end.mLocation;
        // Manhattan distance, which matches 4-way moves: (1,2) to (4,6) is 3 + 4 = 7.
        distance = Mathf.Abs((startValue.x) - (endVal.x)) + Mathf.Abs((startValue.y) - (endVal.y));

        return distance;
    }
}
//searches around - get all adjacent no wall grids or the end goal
//get next lowest Fcost - g + h (remaining distance to get to the end goal)
//g cost is starting position relative to the position - if walls are encountered - will need to do a backtrack and find the shortest path
//h is hueristic - straightline distance to the end goal
//compare fcost or gcost - and if there is a lower g score then you can attach the previous node to the current node
//if the distance of the current to the open node is lower - then you should make that the new hueristic
