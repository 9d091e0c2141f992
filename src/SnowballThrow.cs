/*
 * Moves a thrown snowball horizontally from beside the player and destroys it after snowballRange
 * units or on a hit. Hits on enemies destroy them and, in TopLeftScene, count toward level 3; hits
 * on the boss in BottomRightScene lower its health and finish level 4 at zero.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SnowballThrow : MonoBehaviour
{
    public float snowballSpeed = 5f;
    public float ballOffset = 2f;
    public float snowballRange = 5f;
    private Vector3 initalLocation;
    private GameObject player;
    private SpriteRenderer playerSr;
    private Rigidbody2D snowballBody;
    [SerializeField] private EventReference snowballHitSound;

    private void Awake()
    {
        snowballBody = GetComponent<Rigidbody2D>();
    }

    private void OnEnable()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        playerSr = player.GetComponent<SpriteRenderer>();
        // Direction follows the player sprite's flipX: flipped fires left, with the offset and
        // velocity both negated.
        snowballBody.velocity = new Vector2 (snowballSpeed, 0);
        if (playerSr.flipX == true)
        {
            ballOffset = -ballOffset;
            snowballBody.velocity = -snowballBody.velocity;
        }
        // With the default offset of 2, a player at x 10 facing right launches the ball from x 12.
        initalLocation = new Vector3(ballOffset, 0, 0) + player.transform.position;
        transform.position = initalLocation;
    }

    private void Update()
    {
        float vel = snowballBody.velocity.x * Time.deltaTime;
        transform.position += new Vector3(vel, 0, 0);
        // Range is measured from the launch point, so by default the ball travels 5 units before
        // removal.
        if (Mathf.Abs(initalLocation.x - transform.position.x) > snowballRange)
        {
            Destroy(gameObject);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("Enemy"))
        {   
            AudioManager.instance.PlayOneShot(snowballHitSound, transform.position);
            Destroy(collision.gameObject);
            Destroy(gameObject);
            handleLevel3Logic();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Destroy is deferred to the end of the frame, so the checks below still run; any trigger
        // ends the ball.
        Destroy(gameObject);

        if (collision.CompareTag("Enemy"))
        {
            AudioManager.instance.PlayOneShot(snowballHitSound, transform.position);
            Destroy(collision.gameObject);
            handleLevel3Logic();
        }
        
        if (collision.CompareTag("Boss"))
        {
            AudioManager.instance.PlayOneShot(snowballHitSound, transform.position);
            handleLevel4Logic(collision);
        }
    }
    void handleLevel3Logic()
    {
        if (SceneManager.GetActiveScene().name == "TopLeftScene")
        {
            PlayerHandler.level3Enemies -= 1;
            // Starting from 9, the ninth enemy hit in this scene completes level 3, which
            // LevelHandler polls to open the door.
            if (PlayerHandler.level3Enemies <= 0)
            {
                PlayerHandler.level3Complete = true;
            }
        }
    }

    void handleLevel4Logic(Collider2D collision)
    {
        if (SceneManager.GetActiveScene().name == "BottomRightScene")
        {
            PlayerHandler.bossHealth -= 1;
            // At zero the boss is removed and level 4 set complete; LevelHandler then shows the
            // exit door.
            if (PlayerHandler.bossHealth <= 0)
            {
                Destroy(collision.gameObject);
                PlayerHandler.level4Complete = true;
            }
        }
    }
}
