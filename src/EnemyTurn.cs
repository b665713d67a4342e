/*
 * Runs the linked enemy's patrol, which acts only while the TurnManager's takingTurn is true.
 */
using UnityEngine;
using TMPro;

public class EnemyTurn : MonoBehaviour
{
    public TurnManager mangerTurn;
    public TextMeshProUGUI textToScreen;
    public Enemy enemy;

    public void Turn()
    {
        enemy.Patrol(mangerTurn.takingTurn);
    }
}
