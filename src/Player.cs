/*
 * Controls the spawned player character: each frame it reads horizontal input, jumps, double jumps
 * once level 1 is done and throws snowballs once level 2 is done, while a coroutine refills
 * snowballs through PlayerHandler every 2 seconds. Touching an enemy or the boss reloads the
 * active scene. Standing in a door trigger writes the next scene and return positions into
 * PlayerHandler's static fields and loads that scene, where PlayerHandler spawns a fresh player
 * whose OnEnable places it from those fields.
 */
using System.Collections;
using System.Collections.Generic;
using FMODUnity;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{
    #region Components
    private SpriteRenderer sr;
    private Rigidbody2D body;
    private Animator anim;
    #endregion

    #region Animation Names
    private string WALK_ANIMATION = "Walk";
    private string JUMP_ANIMATION = "Jump";
    #endregion

    #region Player Movement Variables
    [SerializeField] private GameObject ball;
    [SerializeField] private float jumpForce;
    [SerializeField] private float movementSpeed;
    private float movementX;
    /// <summary>
    /// Set by a first jump and cleared only when landing on Ground; both flags gate the next jumps.
    /// </summary>
    private bool isJumping;
    private bool isDoubleJumping;
    #endregion

    #region Sounds
    [SerializeField] private EventReference respawnSound;
    [SerializeField] private EventReference jumpSound;
    [SerializeField] private EventReference doubleJumpSound;
    [SerializeField] private EventReference groundLandSound;
    [SerializeField] private EventReference enterDoorSound;
    [SerializeField] private EventReference outOfSnowballsSound;
    #endregion

    #region Player Methods
    /// <summary>
    /// Initializes player's required components.
    /// </summary>
    private void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
        body = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
    }

    /// <summary>
    /// OnEnable runs during Instantiate, so every spawn after a scene load clears animation flags
    /// and moves to the entry position.
    /// </summary>
    private void OnEnable()
    {
        AudioManager.instance.PlayOneShot(respawnSound, transform.position);
        anim.SetBool(WALK_ANIMATION, false);
        anim.SetBool(JUMP_ANIMATION, false);
        HandleScenePosition();
    }

    private void Start()
    {
        StartCoroutine(IncreaseSnowballs());
    }

    private IEnumerator IncreaseSnowballs()
    {
        while (true)
        {
            yield return new WaitForSeconds(2);
            // PlayerHandler caps the count at 10, so this adds nothing while full.
            PlayerHandler.increaseSnowballs();
        }
    }

    /// <summary>
    /// Updates player's properties every frame.
    /// </summary>
    void Update()
    {
        PlayerMove();       // HORIZONTAL MOVEMENT
        // DoubleJump runs before HandleJump, so the press that starts a jump sees isJumping still
        // false and cannot also trigger the double jump in that same frame.
        DoubleJump();
        HandleAnimations();
        HandleJump();
        HandleThrow();
    }

    /// <summary>
    /// Moves the player with keyboard movement
    /// </summary>
    private void PlayerMove()
    {
        movementX = Input.GetAxisRaw("Horizontal");
        // With keys the raw axis is -1, 0 or 1, so the player moves movementSpeed units per second
        // by setting the transform directly.
        transform.position += new Vector3(movementX, 0, 0) * movementSpeed * Time.deltaTime;
    }

    /// <summary>
    /// Handles animations based on player movement
    /// </summary>
    private void HandleAnimations()
    {
        // flipX also tells SnowballThrow which way to fire, so it keeps the last horizontal
        // direction and is left unchanged while idle.
        if (movementX == -1)
        {
            anim.SetBool(WALK_ANIMATION, true);
            sr.flipX = true;
        }
        else if (movementX == 0)
        {
            anim.SetBool(WALK_ANIMATION, false);
        }
        else
        {
            anim.SetBool(WALK_ANIMATION, true);
            sr.flipX = false;
        }
    }

    /// <summary>
    /// Handles the player Jump
    /// </summary>
    private void HandleJump()
    {
        if (Input.GetButtonDown("Jump") && !isJumping)
        {
            AudioManager.instance.PlayOneShot(jumpSound, transform.position);
            anim.SetBool(JUMP_ANIMATION, true);
            isJumping = true;
            // An impulse adds jumpForce divided by the body's mass to the vertical velocity at
            // once.
            body.AddForce(new Vector2(0, jumpForce), ForceMode2D.Impulse);
        }
    }

    /// <summary>
    /// Check if the player is level 1 Completed to allow double jump
    /// </summary>
    private void DoubleJump()
    {
        if(PlayerHandler.level1Complete && isJumping && !isDoubleJumping && Input.GetButtonDown("Jump"))
        {
            AudioManager.instance.PlayOneShot(doubleJumpSound, transform.position);
            isDoubleJumping = true;
            // The second impulse stacks on whatever vertical velocity remains from the first jump.
            body.AddForce(new Vector2(0, jumpForce), ForceMode2D.Impulse);
        }
    }

    private void HandleThrow()
    {
        // level 2 logic
        if(PlayerHandler.level2Complete)
        {
            // Fires on key release; when throwSnowball finds none left it only plays a sound.
            if (Input.GetKeyUp("f"))
            {
                if (PlayerHandler.throwSnowball())
                {
                    // Spawned at the prefab's position; SnowballThrow's OnEnable then places it
                    // beside the player.
                    Instantiate(ball);
                }
                else
                {
                    AudioManager.instance.PlayOneShot(outOfSnowballsSound, transform.position);
                }
            }
        }
    }

    /// <summary>
    /// This method handles position when scene load
    /// </summary>
    private void HandleScenePosition()
    {
        // Back in MainScene the player appears beside the door last used; other scenes use their
        // fixed entry point.
        if (PlayerHandler.CurrentScene == "MainScene")
        {
            transform.localPosition = PlayerHandler.prevDoorLocation;
        }
        else
        {
            transform.localPosition = PlayerHandler.sceneEnterLocation;
        }
    }
    #endregion

    #region Collision Handling
    /// <summary>
    /// Resets players jump upon collision with ground
    /// </summary>
    /// <param name="collision"></param>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Landing only counts while jumping, and resets both jumps so the next press can jump
        // again.
        if (isJumping && collision.collider.CompareTag("Ground"))
        {
            AudioManager.instance.PlayOneShot(groundLandSound, transform.position);
            anim.SetBool(JUMP_ANIMATION, false);
            isJumping = false;
            isDoubleJumping = false;
        }
        // Reloads the current scene, which PlayerHandler answers by saving and spawning a new
        // player.
        if (collision.collider.CompareTag("Enemy"))
        {
            // game over logic
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }

    /// <summary>
    /// This method handles the player entering the trigger boxes
    /// for doors and for game over
    /// </summary>
    /// <param name="collision"></param>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy") || collision.CompareTag("Boss"))
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }

    /// <summary>
    /// Runs every physics step while overlapping a door, so it acts as soon as the player stands in
    /// one.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.CompareTag("Door"))
        {
            AudioManager.instance.PlayOneShot(enterDoorSound, transform.position);
            if (PlayerHandler.CurrentScene == "MainScene")
            {
                
                if(collision.name == "DoorTR")
                {
                    PlayerHandler.CurrentScene = "TopRightScene";
                    // The return spot is 2 units left and 2 up from the door; a door at (20,0)
                    // stores (18,2,0).
                    PlayerHandler.prevDoorLocation = collision.transform.position - new Vector3(2f, -2f, 0);
                    PlayerHandler.sceneEnterLocation = new Vector3(0, 2, 0);
                }
                else if (collision.name == "DoorBR")
                {
                    PlayerHandler.CurrentScene = "BottomRightScene";
                    PlayerHandler.prevDoorLocation = collision.transform.position - new Vector3(2, -2, 0);
                    PlayerHandler.sceneEnterLocation = new Vector3(0, 5, 0);
                }
                else if (collision.name == "DoorTL")
                {
                    PlayerHandler.CurrentScene = "TopLeftScene";
                    // Doors on the left side store a spot 2 units right and 2 up instead.
                    PlayerHandler.prevDoorLocation = collision.transform.position + new Vector3(2, 2, 0);
                    PlayerHandler.sceneEnterLocation = new Vector3(0, -65, 0);
                }
                else if (collision.name == "DoorBL")
                {
                    PlayerHandler.CurrentScene = "BottomLeftScene";
                    PlayerHandler.prevDoorLocation = collision.transform.position + new Vector3(2, 2, 0);
                    PlayerHandler.sceneEnterLocation = new Vector3(0, -35, 0);
                }
                // An unmatched door name leaves CurrentScene as MainScene and simply reloads it.
                SceneManager.LoadScene(PlayerHandler.CurrentScene);
            }
            else 
            {

                // Leaving a level marks it complete; the TopLeftScene flag was already set by
                // snowball hits, and the boss scene leads to EndScene instead of back to
                // MainScene.
                if (PlayerHandler.CurrentScene == "TopRightScene")
                {
                    PlayerHandler.level1Complete = true;
                }
                else if(PlayerHandler.CurrentScene == "BottomLeftScene")
                {
                    PlayerHandler.level2Complete = true;
                }
                else if (PlayerHandler.CurrentScene == "BottomRightScene")
                {
                    PlayerHandler.CurrentScene = "EndScene";
                    PlayerHandler.sceneEnterLocation = new Vector3(0, 5, 0);
                    SceneManager.LoadScene(PlayerHandler.CurrentScene);
                    return;
                }
                PlayerHandler.CurrentScene = "MainScene";
                SceneManager.LoadScene(PlayerHandler.CurrentScene);
            }
        }
    }
    #endregion
}
