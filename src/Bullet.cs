/*
 * Moves a projectile forward each frame and removes it once it has flown its range. It can also
 * make the projectile weave up and down. On a hit with an enemy, crate or crank it hides the
 * bullet and stops further hits. Damage goes only to enemies and crates tagged as such.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace _garmelix
{
    public class Bullet : MonoBehaviour
    {
        [Range(0f, 15f)]
        public float speed;
        [Range(0f, 5f)]
        public float ySpeed;
        [Range(0f, 5f)]
        public float damage;
        [Range(0.1f, 25f)]
        public float range;

        public bool sinusBullets = false;

        /// <summary>
        /// Sums only the horizontal travel, so range limits forward distance whatever the vertical
        /// motion.
        /// </summary>
        private float distance = 0f;

        // Start is called before the first frame update
        void Start()
        {
            
        }

        // Update is called once per frame
        void Update()
        {
            // Destroy takes effect at the end of the frame, so the rest of this Update still runs
            // once.
            if(distance > range)
            {
                Destroy(gameObject);
            }
            if(sinusBullets == true)
            {
                // Overwrites ySpeed with 6.25·cos(25t), which is the rate of change of
                // 0.25·sin(25t). The bullet therefore swings about 0.25 units above and below its
                // line, about four times a second.
                float frequency = 25f;
                float magnitude = 0.25f;
                ySpeed = magnitude * frequency * Mathf.Cos(Time.realtimeSinceStartup * frequency);
            }
            // Both steps scale by frame time, so speed and ySpeed are in units per second.
            float x = speed * Time.deltaTime;
            transform.Translate(x, ySpeed * Time.deltaTime, 0);
            distance += Mathf.Abs(x);
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            // Trigger colliders are passed through unless they are tagged Enemy or Crank. Solid
            // colliders of any tag still count as a hit.
            if (collision.isTrigger == true && collision.gameObject.tag != "Enemy" && collision.gameObject.tag != "Crank") return;
            if (collision.gameObject.tag == "Player") return;
            Debug.Log("BulletCollison");
            // Only the sprite and collider are removed; the object keeps moving invisibly until
            // the range check destroys it.
            Destroy(GetComponent<SpriteRenderer>());
            if(collision.gameObject.tag == "Enemy")
            {
                collision.gameObject.GetComponent<EnemyController>().EnemyDeath();
            }
            if(collision.gameObject.tag == "Crate")
            {
                collision.gameObject.GetComponent<Crate>().Damage(damage);
            }
            Destroy(GetComponent<Collider2D>());
        }
    }
}
