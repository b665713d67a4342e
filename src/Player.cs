using UnityEngine;

// This class inherits from the character base class
[RequireComponent(typeof(PlayerMovement))]
public class Player : Character
{
    private PlayerMovement mMovementScript;
    private Menu mMenu;
    [Header("Ranged Attack")]
    public bool mRangedAttack = true;
    public int mRangedDamage;
    [Range(0f, 0.2f)]
    public float mBulletSpeed;
    public int mRangedDistance = 8;
    public float mBulletLifeTime;
    public GameObject mRangedBullet;


    [Header("Elemental Attack")]
    public bool mElementalAttack;
    public int mElementalDamage;
    public int mElementalAnimationSpeed;
    public int mElementalDistance = 4;
    public Animation mElementalAnimation;

    [Header("Melee Attack")]
    public bool mMeleeAttack;
    public int mMeleeDamage;
    public int mMeleeAnimationSpeed;
    public int mMeleeDistance = 2;
    public GameObject mMeleePrefab;

    
    /// <summary>
    /// Runs in the editor when inspector values change, and raises any value below 1 up to 1.
    /// mBulletLifeTime is a number of seconds passed to Destroy.
    /// </summary>
    private void OnValidate()
    {
        //These ensure that all settings are valid
        if (mElementalAnimationSpeed < 1)
        {
            mElementalAnimationSpeed = 1;
        }
        if (mMeleeAnimationSpeed < 1)
        {
            mMeleeAnimationSpeed = 1;
        }
        if (mRangedDamage < 1)
        {
            mRangedDamage = 1;
        }
        if (mElementalDamage < 1)
        {
            mElementalDamage = 1;
        }
        if (mMeleeDamage < 1)
        {
            mMeleeDamage = 1;
        }
        if (mBulletLifeTime < 1)
        {
            mBulletLifeTime = 1;
        }
        if (mMaxHealth < 1)
        {
            mMaxHealth = 1;
        }

    }
    private void Start()
    {
        mMovementScript = gameObject.GetComponent<PlayerMovement>();
        mMenu = new Menu();
    }
    private void Update()
    {
        // This is checked every frame, so health set to 0 or below from anywhere loads the loss
        // scene.
        if (mHealth <= 0)
        {
            mMenu.changeMenuScene("LossScene");
        }

    }
    public override void DecrementHealth(int damageTaken)
    {


        // Damage that would take health to 0 or below loads the loss scene without subtracting:
        // health 5 and damage 5 leave mHealth at 5.
        if (mHealth <= damageTaken)
        {
            mMenu.changeMenuScene("LossScene"
                );
           
            
        }
        else
        {
            mHealth -= damageTaken;

        }
        
        

    }

    public void RangedAttack(GridCell cellToAttack)
    {
        //Checks to see if actions are left then performs the attack
        if (GetRemainingActions() > 0)
        {
            //Gets the direction the bullet is going from the cell (forward)
            Vector2 shootingPosition = transform.position - cellToAttack.transform.position;
            
            //Creates the bullet
            GameObject newRangedAttack = Instantiate(mRangedBullet, transform.position, transform.rotation);
            // shootingPosition points from the target to the player. It is negated below so the
            // bullet travels toward the target.
            Bullet bullet = newRangedAttack.GetComponent<Bullet>();
            bullet.SetDamage(mRangedDamage);
            //Sets the velocity of the bullet
            bullet.SetVelocity(mBulletSpeed, shootingPosition*-1);



            //Destroys the bullet aftr a certain amount of time
            Destroy(newRangedAttack, mBulletLifeTime);
            DecrementRemainingActions();


            // The popup appears when the shot is fired, not when it hits, at the targeted cell.
            DamagePopup.Create(cellToAttack.transform.position, mRangedDamage);
        }


    }
    public void ElementalAttack(GridCell cellToAttack)
    {
        Debug.Log("Elemental Attack");
    }
    public void MeleeAttack(GridCell cellToAttack)
    {

        // cellToAttack must hold an enemy, because its mEnemy is hit directly. The int
        // mMeleeAnimationSpeed is used below as a lifetime in seconds.
        if (GetRemainingActions() > 0)
        {
            //Gets the direction the bullet is going from the cell (forward)
            Vector2 shootingPosition = transform.position - cellToAttack.transform.position;

            //Creates the bullet
            GameObject newMeleeAttack = Instantiate(mMeleePrefab, cellToAttack.transform.position, cellToAttack.transform.rotation);
            //Uses the attack script to call the take damage function
            //Normalize it because it will break everything if it is in the hundreads
            cellToAttack.mEnemy.TakeDamage(shootingPosition.normalized, mMeleeDamage);


            //Destroys the bullet aftr a certain amount of time
            Destroy(newMeleeAttack, mMeleeAnimationSpeed);
            

            DecrementRemainingActions();

     
            DamagePopup.Create(cellToAttack.mEnemy.transform.position, mMeleeDamage);

        }

    }

    /// <summary>
    /// Leaves exactly one attack flag set: 0 is ranged, 1 is elemental, and any other value is
    /// melee.
    /// </summary>
    public void SetAttack(int attackNum)
    {

        if (attackNum == 0)
        {
            mRangedAttack = true;
            mElementalAttack = !mRangedAttack;
            mMeleeAttack = !mRangedAttack;

        }
        else if (attackNum == 1)
        {
            mElementalAttack = true;
            mMeleeAttack = !mElementalAttack;
            mRangedAttack = !mElementalAttack;
        }
        else
        {
            mMeleeAttack = true;
            mRangedAttack = !mMeleeAttack;
            mElementalAttack = !mMeleeAttack;
        }
    }
}
