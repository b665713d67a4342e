using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The scenes as the Unity editor held them, built in code: objects named as the scripts look them
/// up, wired through the scripts' public fields. The board is made by GridMaker.GenerateGrid, as
/// the editor's Generate did.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Both result scenes build the same menu. Testing builds the whole level and adds the popup
    /// tester on top of it.
    /// </summary>
    public static void Register()
    {
        Host.Register("Level", BuildLevel);
        Host.Register("WinScene", BuildMenu);
        Host.Register("LossScene", BuildMenu);
        Host.Register("Testing", () =>
        {
            BuildLevel();
            new GameObject("Testing").AddComponent<Testing>();
        });
    }

    static void BuildMenu()
    {
        new GameObject("Menu").AddComponent<Menu>();
    }

    /// <summary>
    /// An asset that is only a name. The screen text and the tests compare sprites by name (one,
    /// two, three) and sounds by clip name.
    /// </summary>
    static T Asset<T>(string name) where T : Object, new()
    {
        return new T { name = name };
    }

    static AudioSource Source(GameObject owner, string clip)
    {
        AudioSource source = owner.AddComponent<AudioSource>();
        source.clip = Asset<AudioClip>(clip);
        return source;
    }

    static void BuildLevel()
    {
        // Prefabs: assets outside the scene.
        GameObject cellPrefab = Host.Prefab("GridCell");
        cellPrefab.tag = "GridCell";
        cellPrefab.AddComponent<SpriteRenderer>();
        GridCell cell = cellPrefab.AddComponent<GridCell>();
        cell.mSpriteOne = Asset<Sprite>("one");
        cell.mSpriteTwo = Asset<Sprite>("two");
        cell.mSpriteThree = Asset<Sprite>("three");
        cell.mTempSprite = Asset<Sprite>("temp");
        // The hover test expects a cell the pointer has left to show sprite one in white.
        cell.mOriginalColor = Color.white;

        GameObject bulletPrefab = Host.Prefab("Bullet");
        bulletPrefab.AddComponent<Rigidbody2D>().mass = 0.02f;
        bulletPrefab.AddComponent<BoxCollider2D>().size = new Vector2(0.25f, 0.25f);
        bulletPrefab.AddComponent<Bullet>();

        GameObject lightPrefab = Host.Prefab("Light");
        // Session.Board and the tests find placed lights by this tag. As a trigger, a light lets
        // an enemy overlap it without being pushed.
        lightPrefab.tag = "Light";
        lightPrefab.AddComponent<BoxCollider2D>().isTrigger = true;

        GameObject meleePrefab = Host.Prefab("MeleeEffect");

        GameObject popupPrefab = Host.Prefab("DamagePopup");
        popupPrefab.AddComponent<TextMeshPro>();
        popupPrefab.AddComponent<DamagePopup>();

        // The board.
        GameObject gridHolder = new GameObject("GridHolder");
        GridMaker gridMaker = new GameObject("GridManager").AddComponent<GridMaker>();
        // With spacing 1, cell (x, y) sits at world point (x, y). The hard-coded positions below
        // rely on that.
        gridMaker.gridSize = new Vector2Int(16, 10);
        gridMaker.spacing = 1;
        gridMaker.prefab = cellPrefab;
        gridMaker.gridHolder = gridHolder;
        // Must run before the enemy's patrol points are read from gridMaker.grid below.
        gridMaker.GenerateGrid();

        GameObject playerObject = new GameObject("Player");
        // Keep this equal to mStartingLocation (1, 4) below.
        playerObject.transform.position = new Vector3(1, 4);
        Player player = playerObject.AddComponent<Player>();
        player.mHealth = 10;
        player.mMaxHealth = 10;
        player.mNumberOfActions = 4;
        player.mRangedDamage = 2;
        player.mRangedDistance = 8;
        player.mBulletSpeed = 0.2f;
        player.mBulletLifeTime = 2;
        player.mRangedBullet = bulletPrefab;
        player.mMeleeDamage = 3;
        player.mMeleeDistance = 2;
        player.mMeleeAnimationSpeed = 1;
        player.mMeleePrefab = meleePrefab;
        player.mElementalDistance = 4;
        PlayerMovement playerMovement = playerObject.AddComponent<PlayerMovement>();
        playerMovement.mPlayerScript = player;
        playerMovement.mGridManager = gridMaker;
        playerMovement.mStartingLocation = new Vector2Int(1, 4);

        GameObject enemyObject = new GameObject("Enemy") { tag = "Enemy" };
        enemyObject.transform.position = new Vector3(8, 4);
        // 3 by 3 around (8, 4) covers cells 7 to 9 by 3 to 5. The board draws that block as E, and
        // the tests expect it to move with the enemy.
        enemyObject.AddComponent<BoxCollider2D>().size = new Vector2(3, 3);
        // Kinematic: nothing pushes it, it only moves cell by cell.
        enemyObject.AddComponent<Rigidbody2D>();
        Enemy enemy = enemyObject.AddComponent<Enemy>();
        enemy.mHealth = 10;
        enemy.mMaxHealth = 10;
        enemy.mPatrolPointA = gridMaker.grid[8, 4];
        enemy.mPatrolPointB = gridMaker.grid[12, 4];
        // A player at (6, 4) is within 2 cells, so it loses 3 health: 10 becomes 7.
        enemy.mEnemyMeleeDistance = 2;
        enemy.mEnemyMeleeDamage = 3;
        enemy.mEnemyEnrageDamageAdd = 2;
        enemy.mPlayer = player;
        enemy.deathSource = Source(enemyObject, "death");
        enemy.deathClip = enemy.deathSource.clip;
        EnemyMovement enemyMovement = enemyObject.AddComponent<EnemyMovement>();
        enemyMovement.mEnemyScript = enemy;
        enemyMovement.mGridManager = gridMaker;
        enemyMovement.mStartingLocation = new Vector2Int(8, 4);

        TurnManager turnManager = new GameObject("TurnManager").AddComponent<TurnManager>();
        // Turn 0 is the player's and 1 is the enemy's, as Session.Screen reads them.
        turnManager.numberOfPlayers = 2;
        turnManager.player = player;
        EnemyTurn enemyTurn = new GameObject("EnemyTurn").AddComponent<EnemyTurn>();
        enemyTurn.mangerTurn = turnManager;
        enemyTurn.enemy = enemy;

        GameObject managerObject = new GameObject("GameManager");
        GameManager gameManager = managerObject.AddComponent<GameManager>();
        gameManager.mTurnManager = turnManager;
        gameManager.mPlayerObject = playerObject;
        gameManager.mGridMaker = gridMaker;
        gameManager.mLightPrefab = lightPrefab;
        gameManager.mTravelDistance = 6;
        // At this speed the move test expects one cell per 0.1 s of waiting.
        gameManager.mMoveSpeed = 10;
        gameManager.meleeSource = Source(managerObject, "melee");
        gameManager.meleeClip = gameManager.meleeSource.clip;
        gameManager.rangedSource = Source(managerObject, "ranged");
        gameManager.rangedClip = gameManager.rangedSource.clip;
        gameManager.flashlightSource = Source(managerObject, "flashlight");
        gameManager.flashlightClip = gameManager.flashlightSource.clip;
        gameManager.pfDamagePopup = popupPrefab.transform;

        // The user interface.
        GameObject healthBar = new GameObject("HealthBar");
        // The full length 4 is scaled by the fraction left. 7 of 10 health gives 2.8, and 3 of 4
        // actions gives 3.
        healthBar.transform.localScale = new Vector3(4, 0.5f, 1);
        healthBar.AddComponent<HealthBar>().player = player;
        GameObject actionBar = new GameObject("ActionBar");
        actionBar.transform.localScale = new Vector3(4, 0.5f, 1);
        actionBar.AddComponent<ActionBar>().player = player;

        // The MainCamera tag makes this Camera.main, which Session uses to turn a clicked cell
        // into a mouse position.
        GameObject cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
        cameraObject.transform.position = new Vector3(8, 4.5f, -10);
        cameraObject.AddComponent<Camera>().orthographicSize = 8;
        CameraMovement cameraMovement = cameraObject.AddComponent<CameraMovement>();
        cameraMovement.player = playerObject;
        cameraMovement.cameraOffset = 4;

        new GameObject("Cursor").AddComponent<MouseFollow>();
        new GameObject("EventSystem").AddComponent<EventSystem>();
    }
}
