/*
 * Holds hit points that Damage lowers. Each hit fades the crate, plays its particles and sound,
 * and at zero removes its visuals and collider before deleting the object a second later.
 */
using UnityEngine;

namespace _garmelix
{
    public class Crate : MonoBehaviour
    {
        [SerializeField]
        private float maxHp;
        private float hp;

        private void Start()
        {
            hp = maxHp;
        }
        public void Damage(float value)
        {
            hp -= value;
            if (hp <= 0)
            {
                // Only renderers and the collider go, so the ParticleSystem and AudioSource on
                // this object survive long enough to play the final hit.
                foreach (SpriteRenderer sp in GetComponentsInChildren<SpriteRenderer>())
                {
                    Destroy(sp);
                }
                Destroy(GetComponent<Collider2D>());
                Invoke("SelfDestroy", 1f);
            }
            SpriteRenderer sr = GetComponent<SpriteRenderer>();
            Color col = sr.color;
            // Fades with remaining health, for example maxHp 3 and one hit of 1 gives alpha 2/3.
            col.a = hp / maxHp;
            sr.color = col;
            GetComponent<ParticleSystem>().Play();
            GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);
            
        }
        private void SelfDestroy()
        {
            Destroy(gameObject);
        }
    }
}
