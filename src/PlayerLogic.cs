using UnityEngine;
using UnityEngine.UI;

public class PlayerLogic : MonoBehaviour
{
    public int Health = 100;
    public float maxMoveSpeed = 5f;
    public float jumpForce = 10f;
    public float maxJumpHeight = 3f;
    public float minJumpHeight = 1f;
    public float groundCheckDistance = 0.1f;
    public float maxJumpForce = 20f; // Maximum jump force the player can reach when holding jump
    public float maxJumpTime = 0.5f; // Maximum duration for holding jump to reach max jump height
    public float movementspeedAdd = 0f;
    public float speedBoostTimer = 4f; // Adjust the duration of the speed boost as desired
    public float Attackboosttimer = 3f;
    public bool damgedbyspikes = false;
    public float spikeDamageTimer = 1.5f;
    public float attackRange = 5f;
    public int damageAmount = 10;
    public bool canmove = true;
    public float bulletSpeed;
    public GameObject firePoint;
    public GameObject projectilePrefab;
    public bool dead = false;
    public Transform groundCheck1; // First child of the player representing the first ground check point
    public Transform groundCheck2; // Second child of the player representing the second ground check point

    public bool grounded; // Variable to track if the player is grounded
    public bool SpeedPowerUpActive = false;
    public bool starpowerupactive = false;
    private Rigidbody2D rb;
    private float jumpStartTime;
    private Animator playeranimator;
    public LayerMask enemyLayer; // Layer that contains enemies
    public GameObject collisionParticlePrefab; // Prefab of the collision particle system
    public GameObject attackpoint;
    public GameObject atackpoint;
    public GameObject Healthbar;
    public GameObject endscreenpupup;
    public GameObject Winscreen;
    public GameObject spawnlocation;
    public GameObject Playerspawnlocation;
    public GameObject ParticlePrefab;
    public bool isLookingRight;
    public float maxAirTime = 2f;
    private float timeNotGrounded = 0f;
    public grapler graplertrue;
    public GameObject modeManager;

    void Start()
    {
        // Get the animator component
        playeranimator = gameObject.GetComponent<Animator>();

        // Find the respawn point in the scene
        Playerspawnlocation = GameObject.FindGameObjectWithTag("PlayerSpawn");

        // Ensure the player is set at the respawn position initially
        gameObject.transform.position = Playerspawnlocation.transform.position;

        endscreenpupup.SetActive(false);
        Winscreen.SetActive(false);
        rb = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        
    }

    void Update()
    {
        // canmove follows PlayMode at the start of every frame, so values set by the methods below
        // last only until the next frame.
        if (!modeManager.GetComponent<modeManger>().PlayMode)
        {
            canmove = false;
        }
        else if(modeManager.GetComponent<modeManger>().PlayMode)
        {
            canmove = true;
        }
        // Spike damage stays flagged for 1.5 seconds, then the flag clears and the timer is
        // rearmed for the next hit.
        if (damgedbyspikes)
        {
            spikeDamageTimer -= Time.deltaTime;
            if(spikeDamageTimer <= 0)
            {
                damgedbyspikes = false;
                spikeDamageTimer = 1.5f;
            }
        }
        // This fires before facing is updated from this frame's input, so the bullet uses last
        // frame's direction.
        if (Input.GetKeyDown(KeyCode.C) && starpowerupactive)
        {
            // Fire a bullet
            FireBullet();
        }
        float horizontalInput = Input.GetAxis("Horizontal");

        if (horizontalInput < 0)
        {
            isLookingRight = false;
            ParticlePrefab.transform.eulerAngles = new Vector3(0f, 180f, 0f);
        }
        else if (horizontalInput > 0)
        {
            isLookingRight = true;
            ParticlePrefab.transform.eulerAngles = new Vector3(0f, 0f, 0f);
        }

        // This caps the boost so grounded top speed is at most 2 + 8 = 10.
        if (movementspeedAdd > 8)
        {
            movementspeedAdd = 8;
        }
        // Check if the player activated the speed boost
        if (SpeedPowerUpActive)
        {
            speedBoostTimer -= Time.deltaTime;

            // If the timer reaches zero, deactivate the speed boost
            if (speedBoostTimer <= 0f)
            {
                movementspeedAdd = 0f;
                SpeedPowerUpActive = false;
                Debug.Log("Speed boost deactivated!");
                speedBoostTimer = 4f;
            }
        }
        if(starpowerupactive)
        {
            Attackboosttimer -= Time.deltaTime;
            if (Attackboosttimer <= 0f)
            {
                starpowerupactive = false;
                Debug.Log("special attack off");
                Attackboosttimer = 3f;
            }
        }
        // Update the UI
       Healthbar.GetComponent<Slider>().value = Health;
        // Get horizontal input for movement
        float horizontalSpeed = Input.GetAxis("Horizontal");
        // A dead player gets no horizontal velocity from here, but gravity and the jump and attack
        // input below still apply.
        if (!dead)
        { // Check if the player is grounded
            // While grappling, neither branch writes velocity here.
            if (grounded && !graplertrue.GetComponent<grapler>().grappling )
            {
                // Calculate the horizontal velocity based on input and max move speed
                float horizontalVelocity = horizontalSpeed * maxMoveSpeed;

                // Apply velocity to the Rigidbody
                rb.velocity = new Vector2(horizontalVelocity, rb.velocity.y);
                canmove = true;
                // This overrides the inspector value on every grounded frame. It is set after the
                // velocity write, so a new boost takes effect next frame.
                maxMoveSpeed = 2 + movementspeedAdd;
                timeNotGrounded = 0f;
            }
            else if (!grounded && !graplertrue.GetComponent<grapler>().grappling )
            {
                timeNotGrounded += Time.deltaTime;
                // After maxAirTime seconds airborne (2 by default), air steering stops until the
                // player lands and the timer resets.
                if (timeNotGrounded >= maxAirTime)
                {
                    canmove = false;
                }
                if (canmove)
                {
                    // Air speed decays by half of itself per second, roughly exponentially: from 2
                    // it falls to about 1.2 after one second airborne. It only recovers when
                    // grounded.
                    maxMoveSpeed -= (maxMoveSpeed / 2) * Time.deltaTime;
                    // Calculate the horizontal velocity based on input and max move speed
                    float horizontalVelocity = horizontalSpeed * maxMoveSpeed;
                    // Apply velocity to the Rigidbody
                    rb.velocity = new Vector2(horizontalVelocity, rb.velocity.y);
                }
            }
            
        }
            // Check if the player's health is equal to 0
            if (Health <= 0)
        {
            // Call the function to handle health depletion
            Death();
        }

        

        // Check if the player is running to the left
        if (horizontalSpeed < 0)
        {
            // Flip the character to face left
            transform.localScale = new Vector3(-1.5f, 1.8f, 1f);
            playeranimator.SetBool("Running", true);
        }
        // Check if the player is running to the right
        else if (horizontalSpeed > 0)
        {
            // Flip the character to face right
            transform.localScale = new Vector3(1.5f, 1.8f, 1f);
            playeranimator.SetBool("Running", true);
        }

        else if (horizontalSpeed == 0)
        {
           
            playeranimator.SetBool("Running", false);
        }


        // grounded is only refreshed by the raycasts at the end of Update, so every check above
        // reads last frame's value.
        if (Input.GetKeyDown(KeyCode.Space) && grounded)
        {
            jumpStartTime = Time.time;
            rb.velocity = new Vector2(rb.velocity.x, jumpForce);
            playeranimator.SetTrigger("Jump");
        }
        // While Space is held after takeoff, upward velocity ramps from jumpForce to maxJumpForce.
        // With defaults, at 0.25 s it is Lerp(10, 20, 0.5) = 15. The ramp can only begin the frame
        // after the raycasts report airborne.
        if (Input.GetKey(KeyCode.Space) && !grounded && Time.time - jumpStartTime < maxJumpTime)
        {
            float jumpTime = Time.time - jumpStartTime;
            float jumpVelocity = Mathf.Lerp(jumpForce, maxJumpForce, jumpTime / maxJumpTime);
            rb.velocity = new Vector2(rb.velocity.x, jumpVelocity);
        }

        // Attacks are ground-only and halt the player for that frame.
        if (Input.GetKeyDown(KeyCode.X) && grounded)
        {
            Attack();
            rb.velocity = Vector2.zero;  
        }
        // Perform ground checks
        RaycastHit2D hitInfo1 = Physics2D.Raycast(groundCheck1.position, Vector2.down, groundCheckDistance, 1 << LayerMask.NameToLayer("Ground"));
        // Both rays hit only the Ground layer. Either one hitting counts as grounded, so standing
        // with one foot over an edge still allows jumping.
        RaycastHit2D hitInfo2 = Physics2D.Raycast(groundCheck2.position, Vector2.down, groundCheckDistance, 1 << LayerMask.NameToLayer("Ground"));

        // Check if either of the ground checks is colliding with the ground
        grounded = (hitInfo1.collider != null) || (hitInfo2.collider != null);


        // Visualize the ground check raycasts in the scene view
        if (grounded)
        {
            playeranimator.SetBool("falling", false);
            Debug.DrawRay(groundCheck1.position, Vector2.down * groundCheckDistance, Color.green);
            Debug.DrawRay(groundCheck2.position, Vector2.down * groundCheckDistance, Color.green);
        }
        else
        {
            playeranimator.SetBool("falling", true);
            Debug.DrawRay(groundCheck1.position, Vector2.down * groundCheckDistance, Color.red);
            Debug.DrawRay(groundCheck2.position, Vector2.down * groundCheckDistance, Color.red);
        }
    
    }

    void Attack()
    {
        // Play the attack animation and stop the player
        playeranimator.SetTrigger("Attack1");
        rb.velocity = Vector2.zero;
        
    }

    /// <summary>
    /// No floor at zero; Update's Health &lt;= 0 check triggers Death on the next frame.
    /// </summary>
    public void TakeDamage(int damageAmt)
    {
        // Apply damage to the player
        Health -= damageAmt;

        playeranimator.SetTrigger("Hit");
    }

    public void Death()
    {
        playeranimator.SetBool("Death", true);
        endscreenpupup.SetActive(true);
        canmove = false;
        dead = true;
      
    }

    /// <summary>
    /// Health is restored before moving to spawn. Otherwise the next Update would see Health &lt;=
    /// 0 and call Death again.
    /// </summary>
    public void Respawn()
    {
        canmove = true;
        dead = false;
        playeranimator.SetBool("Death",false);
        endscreenpupup.SetActive(false);
        Health = 100;
        tospawn();
        Winscreen.SetActive(false);
        
    }

    void MoveForward(float distance)
    {
        transform.Translate(Vector3.forward * distance);
    }

    /// <summary>
    /// This only blocks steering while airborne; on ground the grounded branch ignores canmove.
    /// </summary>
    private void stopmovement()
    {
        if(!grounded)
        {
            canmove = false;
        }
    }

    private void startmovement()
    {
        if (!grounded)
        {
            canmove = true;
        }
    }

    void tospawn()
    {
        transform.position = Playerspawnlocation.transform.position;
    }

    private void FireBullet()
    {
        // Instantiate the particle prefab at the player's position
        Rigidbody2D bullet = Instantiate(ParticlePrefab, transform.position, Quaternion.identity).GetComponent<Rigidbody2D>();


        // isLookingRight keeps the last non-zero input direction. Before any input it is false, so
        // bullets go left.
        if (isLookingRight)
        {
            // Apply force to bullet in direction player is facing to the right
            bullet.AddForce(Vector2.right * bulletSpeed, ForceMode2D.Impulse);
        }
        else
        {
            // Apply force to bullet in direction player is facing to the left
            bullet.AddForce(-Vector2.right * bulletSpeed, ForceMode2D.Impulse);
        }
    }
}
