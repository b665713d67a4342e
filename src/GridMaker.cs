/*
 * Builds and restores the 2D array of GridCells. GenerateGrid replaces every GridCell-tagged
 * object with a fresh gridSize.x by gridSize.y layout of floor tiles under gridHolder. FillGrid
 * rebuilds the array at runtime from gridHolder's children, because Unity does not serialize
 * multidimensional arrays.
 */
using UnityEngine;

public class GridMaker : MonoBehaviour
{
    public Vector2Int gridSize;
    public Vector2 startingLocation;
    public int spacing;
    public GameObject prefab;
    public bool autoUpdate;
    public GameObject gridHolder;

    [SerializeField]
    public GridCell[,] grid;

    public void GenerateGrid()
    {
        //Clearing out all current children of parent
        GameObject[] children = GameObject.FindGameObjectsWithTag("GridCell");
        for(int i = 0; i < children.Length; i++)
        {
            // DestroyImmediate is used so this can run in the editor outside play mode.
            DestroyImmediate(children[i]);
        }

        grid = new GridCell[gridSize.x, gridSize.y];

        //instantiating tiles within bounds
        for (int i = 0; i < gridSize.x; i++)
        {
            for (int j = 0; j < gridSize.y; j++)
            {
                // Tiles sit spacing units apart, the first one at startingLocation.
                GameObject tile = Instantiate(prefab, startingLocation + new Vector2(i * spacing, j * spacing), Quaternion.identity, gridHolder.transform);
                tile.name = i + "  " + j;
                grid[i, j] = tile.GetComponent<GridCell>();
                grid[i, j].SetCell(TileType.FLOOR, new Vector2Int(i, j));
            }
        }
    }

    public void FillGrid()
    {
        grid = new GridCell[gridSize.x, gridSize.y];

        GridCell[] gridCells = new GridCell[gridSize.x * gridSize.y];

        int number = 0;

        foreach (Transform child in gridHolder.transform)
        {
             // More children than gridSize cells makes this throw; fewer leave the trailing array
             // entries null.
             gridCells[number] = child.GetComponent<GridCell>();

            number++;
        }

        number = 0;

        for (int i = 0; i < gridSize.x; i++)
        {
            for (int j = 0; j < gridSize.y; j++)
            {

                // Assumes the children are in GenerateGrid's creation order, column by column:
                // with gridSize (3,4), child 5 lands at (1,1).
                grid[i, j] = gridCells[number];

                number++;
            }
        }


    }
}
