/*
 * Reads keyboard input to move, jump, fire the child gun and reset position, but only while
 * GameManager is in GS_GAME. Trigger contacts send pickups, keys, the goal, hazards and moving
 * platforms either to GameManager calls or to Death. Death spends a life, then either respawns the
 * player or ends the game. Facing is stored as the sign of the x scale, which the gun reads when
 * firing.
 */
using UnityEngine;


namespace _garmelix
{
    public class PlayerController : MonoBehaviour
    {
        [Header("Movement parameters")]
        [Range(0.01f, 20.0f)]
        [SerializeField]
        private float moveSpeed = 0.1f;
        [Space(10)]
        [Range(0.01f, 20.0f)]
        [SerializeField]
        private float jumpForce = 6f;

        private bool isFacingRight = true;
        private bool isWalking = false;

        [Space(10)]
        public LayerMask groundLayer;

        [SerializeField]
        private AudioClip bSound;
        [SerializeField]
        private AudioClip cSound;
        [SerializeField]
        private AudioClip jumpSound;

        private Rigidbody2D rigidbody2d;
        private Animator animator;
        private Vector2 startPosition;

        private AudioSource source;

        private Gun gun;


        void Awake()
        {
            rigidbody2d = GetComponent<Rigidbody2D>();
            animator = GetComponent<Animator>();
            startPosition = transform.position;
            source = GetComponent<AudioSource>();
            // The gun is looked up among the children, so the gun object must sit under the
            // player.
            gun = GetComponentInChildren<Gun>();
        }

        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            // Grounding is updated even outside GS_GAME so the animator stays correct while
            // paused.
            animator.SetBool("isGrounded", isGrounded());
            if (GameManager.instance.currentGameState != GameState.GS_GAME)
            {
                animator.SetBool("isWalking", false);
                return;
            }
                isWalking = false;
            if (Input.GetKeyDown(KeyCode.R))
            {
                transform.position = startPosition;
            }
            // Uses a held key rather than a press; the gun's cooldown limits the actual fire rate.
            if (Input.GetKey(KeyCode.E))
            {
                gun.Shot();
            }
            if (Input.GetKeyDown(KeyCode.T))
            {
                // Resets the integer stored under this key to zero.
                PlayerPrefs.SetInt("keyHighScore193443", 0);
            }
            // Right wins over left when both are held; movement is a direct translate, not a
            // physics force.
            if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
            {
                if (!isFacingRight) flip();
                transform.Translate(moveSpeed * Time.deltaTime, 0f, 0f, Space.Self);
                isWalking = true;
            }
            else if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
            {
                if (isFacingRight) flip();
                transform.Translate(-moveSpeed * Time.deltaTime, 0f, 0f, Space.Self);
                isWalking = true;
            }
            if (Input.GetKeyDown(KeyCode.Space))
                jump();

            animator.SetBool("isWalking", isWalking);

        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag("Bonus"))
            {
                GameManager.instance.AddPoints(1);
                other.gameObject.SetActive(false);
                source.PlayOneShot(bSound, AudioListener.volume);
            }
            else if (other.CompareTag("Meta"))
            {
                // The goal completes the level only once every key is found; otherwise nothing
                // changes and the player can come back.
                if (GameManager.instance.AreAllKeysFound())
                {
                    source.PlayOneShot(cSound, AudioListener.volume);
                    // The finishing bonus is 100 points per remaining life, e.g. 2 lives gives
                    // 200.
                    GameManager.instance.AddPoints(100 * GameManager.instance.GetLives());
                    GameManager.instance.LevelCompleted();
                    // Slows the game to one twentieth speed instead of stopping it, and disables
                    // the goal trigger so it fires only once.
                    Time.timeScale = 0.05f;
                    other.enabled = false;
                }
                else
                {

                    Debug.Log("Find more keys!");
                }
            }
            else if (other.CompareTag("Spikes"))
            {
                Death();
            }
            else if (other.CompareTag("Enemy"))
            {
                // An enemy kills only when the player's pivot is at or below the enemy's; touching
                // one from above does nothing here.
                if (transform.position.y <= other.transform.position.y)
                    Death();
            }
            else if (other.CompareTag("Key"))
            {
                source.PlayOneShot(bSound, AudioListener.volume);
                // Keys are identified by their sprite color.
                GameManager.instance.AddKeys(other.GetComponent<SpriteRenderer>().color);
                other.gameObject.SetActive(false);
            }
            else if (other.CompareTag("ExtraLife"))
            {
                // Extra lives are capped at three; at the cap the pickup stays where it is for
                // later.
                if (GameManager.instance.GetLives() < 3)
                {
                    source.PlayOneShot(cSound, AudioListener.volume);
                    GameManager.instance.AddLives(1);
                    other.gameObject.SetActive(false);
                }
            }
            else if (other.CompareTag("FallLevel"))
            {
                Death();
            }
            else if (other.CompareTag("MovingPlatform"))
            {
                // Parenting the player to the platform makes the platform's movement carry the
                // player.
                transform.SetParent(other.transform);
            }

        }


        private void OnTriggerExit2D(Collider2D other)
        {
            if (other.CompareTag("MovingPlatform"))
            {

                // Unparents only while the player is active in the hierarchy.
                if (gameObject.activeInHierarchy)
                    transform.SetParent(null);
            }
        }

        public void Death()
        {
            GameManager.instance.AddLives(-1);
            // Checks for exactly zero after the decrement.
            if (GameManager.instance.GetLives() == 0)
            {
                Debug.Log("Game Over.");
                // Freezing time and disabling this component stop further input before the
                // game-over call.
                Time.timeScale = 0f;
                this.enabled = false;
                GameManager.instance.GameOver();
                return;
            }
            transform.position = startPosition;
            // Clearing velocity stops a fall or jump from carrying over after respawn.
            rigidbody2d.velocity = Vector3.zero;
        }


        void flip()
        {
            isFacingRight = !isFacingRight;
            Vector3 scale = transform.localScale;
            // Negating the x scale mirrors the sprite and all children; Gun checks this sign to
            // fire left.
            scale.x *= -1;
            transform.localScale = scale;
        }

        void jump()
        {
            // Jumps only when grounded, which rules out double jumps; the impulse adds to any
            // current vertical velocity.
            if (isGrounded())
            {
                source.PlayOneShot(jumpSound, AudioListener.volume);
                rigidbody2d.AddForce(jumpForce * Vector2.up, ForceMode2D.Impulse);
            }
        }

        bool isGrounded()
        {

            // The ground probe sits one unit below the pivot.
            Vector3 yOffset = new Vector3(0f, -1f, 0f);
            Debug.DrawRay(transform.position + yOffset, Vector2.left * 0.3f, Color.green, 1f, false);
            Debug.DrawRay(transform.position + yOffset, Vector2.down * 0.1f, Color.blue, 1f, false);

            Debug.DrawRay(transform.position + yOffset, Vector2.right * 0.3f, Color.green, 1f, false);
            Debug.DrawRay(transform.position + yOffset, Vector2.up * 0.1f, Color.blue, 1f, false);
            // Checks a 0.6 by 0.2 box on groundLayer, where any overlapping collider counts as
            // ground; the rays above only draw its outline in the scene view for one second.
            return Physics2D.OverlapBox(transform.position + yOffset, new Vector2(0.6f, 0.2f), 0f, groundLayer.value);
        }
    }
}
