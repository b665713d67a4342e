/*
 * Action types share one entry point, PerformAction on a GameObject. Each concrete action carries
 * a target GridCell, and MoveAction also carries a movement speed.
 */
using UnityEngine;

public abstract class ActionBase
{
    public abstract void PerformAction(GameObject gO);
}

public class RangedAction : ActionBase
{
    public GridCell target;

    public override void PerformAction(GameObject gO)
    {
        
    }
}

public class MoveAction : ActionBase
{
    public GridCell target;
    public float movementSpeed;

    public override void PerformAction(GameObject gO)
    {

    }
}

public class ElementalAction : ActionBase
{
    public GridCell target;

    public override void PerformAction(GameObject gO)
    {

    }
}

public class MeleeAction : ActionBase
{
    public GridCell target;

    public override void PerformAction(GameObject gO)
    {

    }
}
