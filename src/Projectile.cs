/*
 * Base for physics projectiles that cache their Rigidbody2D in Awake and leave collision handling
 * to subclasses.
 */
using UnityEngine;

public abstract class Projectile : MonoBehaviour
{
    protected int mDamage;
    protected abstract void OnCollisionEnter2D(Collision2D collision);
    protected Rigidbody2D rgbd;

    private void Awake()
    {
        rgbd = gameObject.GetComponent<Rigidbody2D>();
    }

    public void SetDamage(int damage)
    {
        mDamage = damage;
    }

    public int GetDamage()
    {
        return mDamage;
    }

    public void SetVelocity(float speed, Vector2 dirVec)
    {
        // Adds force instead of setting velocity, so repeated calls accumulate.
        rgbd.AddForce(dirVec.normalized * speed);
    }

    public Vector2 GetVelocity()
    {
        return rgbd.velocity;
    }

}
