/*
 * Drives a horizontally moving enemy through its Rigidbody2D and removes it when it touches a
 * Despawner, by collision or trigger.
 */
using UnityEngine;

public class Enemy : MonoBehaviour, IEnemy
{
    [HideInInspector]
    public int Health { get; set; }

    [HideInInspector]
    public float Speed { get; set; }

    /// <summary>
    /// Accesible for Subclasses to just use it
    /// </summary>
    [HideInInspector]
    public Rigidbody2D Body { get; private set; }

    private void Awake()
    {
        // Awake runs inside Instantiate, so these defaults are set before a spawner assigns Speed
        // and do not overwrite it.
        Body = GetComponent<Rigidbody2D>();
        Health = 1;
        Speed = 0f;
    }

    public void FixedUpdate()
    {
        Move();    
    }

    /// <summary>
    /// Moves the enemy horizontally
    /// </summary>
    public void Move()
    {
        // Keeps the current vertical velocity so gravity still acts while the x speed is forced
        // each physics step.
        Body.velocity = new Vector2(Speed, Body.velocity.y);
    }

    public void TakeDamage()
    {
        // With the default Health of 1 this is true on the first despawner contact.
        if (Health - 1 <= 0)
            Destroy(gameObject);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("Despawner"))
        {
            TakeDamage();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Despawner"))
        {
            TakeDamage();
        }
    }
}
