using UnityEngine;

public class Bullet : Projectile
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }
    protected override void OnCollisionEnter2D(Collision2D collision)
    {
       
       // Only hits on objects tagged "Enemy" react. Anything else leaves the bullet alive until
       // its lifetime runs out.
       if (collision.collider.tag == "Enemy")
        {
            //Does damage on the enemy
            // Applies a knockback with the normalized  (shouldnt need normalized - will break if it is too high)
            collision.gameObject.GetComponent<Enemy>().TakeDamage(GetVelocity().normalized, mDamage);
            Debug.Log("Hit");


            // The bullet is removed on its first hit, so it deals damage once.
            Destroy(this.gameObject);
        }
    }

}
