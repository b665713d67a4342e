/*
 * Enemy character that, on its turn, melee-attacks the player when in range or otherwise walks
 * toward the other of two patrol cells, handing control back to the TurnManager. EnemyMovement
 * finishes the walk and ends the turn itself, while Attack ends it directly. Entering light raises
 * melee damage, and lethal damage loads the win scene.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

public class Enemy : Character
{
    /// <summary>
    /// 0 sends the next patrol move to point B and 1 sends it to point A; the value flips only when
    /// a move starts.
    /// </summary>
    int patrolTracker;
    bool onPoint;
    private EnemyMovement mEnemyMovementScript;
    private Movement mMovement;

    [Header("Patrol Area")]
    public GridCell mPatrolPointA;
    public GridCell mPatrolPointB;

    [Header("Enemy Melee Attack")]
    public int mEnemyMeleeDistance = 2;
    
    public int mEnemyMeleeDamage;
    public int mEnemyMeleeAnimationSpeed;
    public GameObject mEnemyMeleePrefab;

    public int mEnemyEnrageDamageAdd;

    public AudioSource deathSource;
    public AudioClip deathClip;

    public Player mPlayer;

    private TurnManager TM;
    private GridCell[,] grid;

    // Start is called before the first frame update
    void Start()
    {
        mMovement = gameObject.GetComponent<Movement>();
        mEnemyMovementScript = gameObject.GetComponent<EnemyMovement>();
        patrolTracker = 0;

        TM = FindObjectOfType<TurnManager>();
        grid = FindObjectOfType<GridMaker>().grid;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void DecrementHealth(int damageTaken)
    {
        // Damage at or above current health is lethal, for example 5 damage on 5 health; health is
        // not reduced in that branch.
        if (mHealth <= damageTaken)
        {
            SceneManager.LoadScene("WinScene");
            deathSource.clip = deathClip;
            deathSource.Play();
        }
        else
        {
            mHealth -= damageTaken;
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Light")
        {
            // This stacks on every entry into a Light-tagged trigger.
            mEnemyMeleeDamage += mEnemyEnrageDamageAdd;
        }
        
    }

    public void TakeDamage(Vector2 dirVec, int damage)
    {
        DecrementHealth(damage);

    }

    //melee behaviors
    public void MeleeAttack(GridCell cellToAttack)
    {
        mPlayer.DecrementHealth(mEnemyMeleeDamage);
        DamagePopup.Create(GameObject.Find("Player").transform.position, mEnemyMeleeDamage);
    }

    public void Patrol(bool turn)
    {
        if(turn)
        {
            if(patrolTracker == 0)
            {
                // Euclidean grid distance from the enemy's centre cell: an enemy at (5,5) and the
                // player at (6,6) give about 1.41, inside the default reach of 2.
                if (mMovement.GetCurrentCell().CalculateDistanceToPlayer() <= mEnemyMeleeDistance)
                {
                    Attack(mMovement.GetCurrentCell());
                    return;
                }
                if (mPatrolPointB.mWalkable)
                {
                    mEnemyMovementScript.Move(mPatrolPointB);
                    patrolTracker = 1;
                }
                else
                {
                    // When the patrol point is blocked, the turn simply ends and patrolTracker
                    // stays the same, so the same point is tried next turn.
                    TM.EndTurn();
                }
            }
            else if(patrolTracker == 1)
            {
                if (mMovement.GetCurrentCell().CalculateDistanceToPlayer() <= mEnemyMeleeDistance)
                {
                    Attack(mMovement.GetCurrentCell());
                    return;
                }
                if (mPatrolPointA.mWalkable)
                {
                    mEnemyMovementScript.Move(mPatrolPointA);
                    patrolTracker = 0;
                }
                else
                {
                    TM.EndTurn();
                }
            }
        }
    }

    void Attack(GridCell cell)
    {
        // Outside range this returns without ending the turn.
        if(cell.CalculateDistanceToPlayer() <= mEnemyMeleeDistance)
        {
            MeleeAttack(cell);
            TM.EndTurn();
        }
    }

}
