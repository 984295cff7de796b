/*
 * Chases the Player-tagged object horizontally while it is within dist, turning the sprite to face
 * it. It kills the player on contact and jumps when a child detector asks and ground is under it.
 * Each Bullet-tagged trigger costs one hit point and tints it toward color. Reaching zero counts a
 * kill in GameManager.
 */
using UnityEngine;

namespace _garmelix
{
    public class Dog : MonoBehaviour
    {
        /// <summary>
        /// Chase radius: beyond this distance from the player the dog stands still.
        /// </summary>
        [SerializeField]
        private float dist;
        [SerializeField]
        private int hp;
        [SerializeField]
        private int maxHp;
        [SerializeField]
        private float moveSpeed;
        [SerializeField]
        private float jumpForce;


        [SerializeField]
        private Transform player;
        [SerializeField]
        private Animator animator;
        [SerializeField]
        private LayerMask groundLayer;
        [SerializeField]
        private ParticleSystem particles;
        [SerializeField]
        private SpriteRenderer spRenderer;
        [SerializeField]
        private Color color;

        private void Awake()
        {
            // Replaces any inspector values with the components on this same object.
            animator = GetComponent<Animator>();
            particles = GetComponent<ParticleSystem>();
            spRenderer = GetComponent<SpriteRenderer>();
        }
        private void Start()
        {
            player = GameObject.FindGameObjectWithTag("Player").transform;
            hp = maxHp;
        }
        // Update is called once per frame
        private void Update()
        {
            // Reset every frame, so the walk animation only plays on frames where GoToPlayer runs.
            animator.SetBool("isWalking", false);
            if (Vector2.Distance(player.position, transform.position) < dist)
            GoToPlayer();
        }

        private void GoToPlayer()
        {
            isGrounded();
            animator.SetBool("isWalking", true);
            if (transform.position.x < player.position.x)
            {
                // Negative x scale is used while moving right, so the sprite is drawn facing left
                // at positive scale.
                transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
                transform.Translate(moveSpeed * Time.deltaTime, 0, 0);
            }
            else
            {
                transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
                transform.Translate(-moveSpeed * Time.deltaTime, 0, 0);
            }
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            if (collision.gameObject.tag == "Player")
            {
                collision.gameObject.GetComponent<PlayerController>().Death();
            }
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            // Spikes deactivate the dog without calling DogDead, so such a death is not counted as
            // a kill.
            if (collision.CompareTag("Spikes")) gameObject.SetActive(false);
            if (collision.CompareTag("Bullet"))
            {
                particles.Play();
                hp--;
                // The tint grows with damage taken. With maxHp 4, one hit gives a lerp factor of
                // 0.25, and the last hit gives full color.
                spRenderer.color = Color.Lerp(Color.white, color, (float)(maxHp - hp) / maxHp);
                // hp only drops by one per hit from maxHp, so the exact check triggers once when
                // the last point is lost.
                if (hp == 0) DogDead();
                Debug.Log("Trafony");
            }
        }

        private void DogDead()
        {
            GameManager.instance.AddEnemies(1);
            enabled = false;
            gameObject.SetActive(false);
        }

        private bool isGrounded()
        {
            // Checks a 0.6 by 0.2 box centred 0.75 below the pivot. The debug rays trace its
            // half-widths of 0.3 and half-heights of 0.1.
            Vector3 yOffset = new Vector3(0f, -0.75f, 0f);
            Debug.DrawRay(transform.position + yOffset, Vector2.left * 0.3f, Color.green, 1f, false);
            Debug.DrawRay(transform.position + yOffset, Vector2.down * 0.1f, Color.blue, 1f, false);
            Debug.DrawRay(transform.position + yOffset, Vector2.right * 0.3f, Color.green, 1f, false);
            Debug.DrawRay(transform.position + yOffset, Vector2.up * 0.1f, Color.blue, 1f, false);
            // Returns true when any collider on groundLayer overlaps the box.
            return Physics2D.OverlapBox(transform.position + yOffset, new Vector2(0.6f, 0.2f), 0f, groundLayer.value);
        }
        public void Jump()
        {
            // The impulse is applied only while grounded, so repeated calls in the air add no
            // extra lift.
            if (isGrounded())
                GetComponent<Rigidbody2D>().AddForce(jumpForce * Vector2.up, ForceMode2D.Impulse);
        }
    }
}
