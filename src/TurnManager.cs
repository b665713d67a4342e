using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TurnManager : MonoBehaviour
{
    /// <summary>
    /// This must not be 0, because every turn check uses turnNumber % numberOfPlayers. With 2,
    /// turns 0, 2 and 4 belong to the player and turns 1 and 3 to the enemy.
    /// </summary>
    public int numberOfPlayers;
    //the turn number
    //Determines the whose turn it is via the % because we need to 0 out 
    int turnNumber;
    //Checks if we are in a turn or not so to make sure that everything works properly
    public bool takingTurn;

    //Gets the references to the player objects (would put the whole object into an array if there were more than one level
    public Player player;
    GameObject enemy;
    EnemyTurn enemyTurnManager;


    // Start is called before the first frame update
    void Start()
    {
        //Starts on turn one
        turnNumber = 0;
        // Needs a scene object named "EnemyTurn" that carries an EnemyTurn component.
        enemy = GameObject.Find("EnemyTurn");
        enemyTurnManager = enemy.GetComponent<EnemyTurn>();

       
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKeyDown("escape"))
        {
            Application.Quit();
        }
        // Checks to see if we are able to take a turn (other screens are not malipulating things
        //Checks to see if it is Player Turn (turnnumber is divisable by the number of players)
        if (turnNumber % numberOfPlayers == 0 && takingTurn == false)
        {
            //turns off the ability to take a different turn
            takingTurn = true;
            // takingTurn is set first so later frames don't start another turn. Only EndTurn
            // clears it.
            StartCoroutine(PlayerTurn());
            
        }
        else if (takingTurn == false && turnNumber != (numberOfPlayers % numberOfPlayers) - 1)
        {
            // This branch depends only on takingTurn. numberOfPlayers % numberOfPlayers is 0, so
            // the right side is -1, which turnNumber never equals because it starts at 0 and only
            // rises.
            takingTurn = true;
            StartCoroutine(EnemyTurn());
        }
    }

    // Shows the user that is not allowed to make a move
    //Assume all screens freezing
    IEnumerator PlayerTurn()
    {
        Debug.Log("Player turn. \n TurnNumber: " + (turnNumber % numberOfPlayers));

        // Waits until EndTurn clears takingTurn.
        yield return new WaitUntil(() => takingTurn == false);

        yield return null;
    }

    //Shows the user that it is in the enemy turn - that it is not their turn
    IEnumerator EnemyTurn()
    {
        Debug.Log("Enemy turn. \n TurnNumber: " + (turnNumber % numberOfPlayers));
        enemyTurnManager.Turn();
        yield return new WaitUntil(() => takingTurn == false);

    }



    //Ends the current players ture. Allows the player to be able to use their turn, will be able to change to the next turn, and will reset their inputs
    public void EndTurn()
    {
        turnNumber++;
        takingTurn = false;
        // Runs at the end of every turn, enemy turns included.
        player.ResetRemainingActions();
        Debug.Log("Turn over");


    }

    public int GetTurnNumber()
    {
        // Gives the position within the turn cycle, not the number of turns taken.
        return turnNumber % numberOfPlayers;
    }

}
