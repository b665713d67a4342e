/*
 * One tile of the board: it stores its grid position, tile type, walkability and any enemy on it,
 * and handles hover previews and clicks. Hovering colours the tile green or red depending on
 * whether the current GameManager mode's action is in range, leaving restores the tile, and a
 * click during the player's turn goes to TranslateGridSelection. The Euclidean grid distances
 * computed here are what the range checks in GameManager and Enemy use.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GridCell : MonoBehaviour
{
    public Enemy mEnemy;
    public Player mPlayer;

    public GameManager mGameManager;
    public Vector2Int mLocation;
    public TileType mTileType;
    public bool mWalkable;
    public bool mAutoUpdate = true;

    SpriteRenderer mSR;
    public Sprite mSpriteOne;
    public Sprite mSpriteTwo;
    public Sprite mSpriteThree;

    public Sprite mTempSprite;

    public Color mOriginalColor;


    /// <summary>
    /// Back link set by SetPreviousNode and cleared by ClearPrevious, which EnemyMovement calls on
    /// each cell it steps onto.
    /// </summary>
    GridCell mPreviousNode;
    

    // Start is called before the first frame update
    void Start()
    {
        mGameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        // mSR is set only here, so SetColor and the hover handlers need Start to have run.
        mSR = gameObject.GetComponent<SpriteRenderer>();
        mSR.sprite = mSpriteOne;
        mSR.color = mOriginalColor;
        mPreviousNode = null;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetCell(TileType type, Vector2Int location)
    {
        mTileType = type;
        mLocation = location;
       
        // Walls and enemy tiles block movement; any type other than these and FLOOR keeps its
        // previous mWalkable value.
        if(mTileType == TileType.WALL || mTileType == TileType.ENEMY)
        {
            // Fetches the renderer directly instead of using mSR so this also works before Start,
            // for example during GenerateGrid.
            gameObject.GetComponent<SpriteRenderer>().sprite = mTempSprite;
           gameObject.GetComponent<SpriteRenderer>().color = Color.red;
            mWalkable = false;
        }
        else if(mTileType == TileType.FLOOR)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = mTempSprite;
            gameObject.GetComponent<SpriteRenderer>().color = Color.green;
            mWalkable = true;
        }
        
    }

    private void OnMouseDown()
    {
        
        // Clicks that land on UI are ignored so button presses do not also act on the board.
        if (EventSystem.current.IsPointerOverGameObject())
        {
            
            Debug.Log("Clicked on the UI");
            return;
        }
        if (GameManager.mInstance.mPlayerTurn)
        {
            
            GameManager.mInstance.TranslateGridSelection(this);
        }
    }

   

    void OnMouseOver()
    {        

        GameManager gManager = GameManager.mInstance;
        if (gManager.mPlayerAttacking)
        {

            // These checks are not exclusive: if several attack flags are on, the later check
            // decides the final colour, with melee over elemental over ranged.
            Player playerObject = gManager.mPlayerObject.GetComponent<Player>();
            if (playerObject.mRangedAttack)
            {
                if (CalculateDistanceToPlayer() > gManager.GetPlayerElementalDistance() && CalculateDistanceToPlayer() <= gManager.GetPlayerRangedDistance())
                {
                    mSR.sprite = mSpriteTwo;
                    mSR.color = Color.green;
                }
                else
                {
                    mSR.sprite = mSpriteTwo;
                    mSR.color = Color.red;
                }
            }

            if (playerObject.mElementalAttack)
            {
                // The elemental preview is a ring: with reach 3 and melee 1, distances over 1 and
                // up to 3 show green.
                if (CalculateDistanceToPlayer() <= gManager.GetPlayerElementalDistance() && CalculateDistanceToPlayer() > gManager.GetPlayerMeleeDistance())
                {
                    mSR.sprite = mSpriteTwo;
                    mSR.color = Color.green;
                }
                else
                {
                    mSR.sprite = mSpriteTwo;
                    mSR.color = Color.red;
                }
            }

            if (playerObject.mMeleeAttack)
            {
                if (CalculateDistanceToPlayer() <= gManager.GetPlayerMeleeDistance())
                {
                    mSR.sprite = mSpriteTwo;
                    mSR.color = Color.green;
                }
                else
                {
                    mSR.sprite = mSpriteTwo;
                    mSR.color = Color.red;
                }
            }
        }
        else if(gManager.mPlayerMoving)
        {
            // Matches the move rule in TranslateGridSelection: distance strictly under
            // mTravelDistance and no enemy on the cell.
            if (CalculateDistanceToPlayer() < gManager.mTravelDistance && mEnemy == null)
            {
                mSR.sprite = mSpriteThree;
                mSR.color = Color.green;
            }
            else
            {
                mSR.sprite = mSpriteThree;
                mSR.color = Color.red;
            }
        }
    }

    void OnMouseExit()
    {
        

        mSR.sprite = mSpriteOne;
        mSR.color = mOriginalColor;

    }



    public float CalculateDistanceToPlayer()
    {
        Vector2Int pLocation = GameManager.mInstance.GetPlayerLocation();
        // Example: a cell at (3,4) and the player at (0,0) give 5.
        float distance = Mathf.Sqrt(Mathf.Pow(mLocation.x - pLocation.x, 2) + Mathf.Pow(mLocation.y - pLocation.y, 2));
        return distance;
    }

    public float CalculateDistanceToCell(GridCell cell)
    {
        Vector2Int cLocation = cell.mLocation;
        float distance = Mathf.Sqrt(Mathf.Pow(mLocation.x - cLocation.x, 2) + Mathf.Pow(mLocation.y - cLocation.y, 2));
        return Mathf.Abs(distance);
    }

    private bool CheckDistance()
    {
        // Returns true for distances up to and including mTravelDistance.
        if (CalculateDistanceToPlayer() > GameManager.mInstance.mTravelDistance)
        {
            return false;
        }
        else return true;
    }

    public void SetPreviousNode(GridCell node)
    {
        mPreviousNode = node;

    }

    public GridCell GetPreviousNode()
    {
        return mPreviousNode;
    }

    public void ClearPrevious()
    {
        mPreviousNode = null;
    }

    public void SetColor(Color color)
    {
        mSR.sprite = mSpriteTwo;
        mSR.color = color;
    }

    public Enemy GetEnemy()
    {
        return mEnemy;
    }

    public Player GetPlayer()
    {
        return mPlayer;
    }

}
