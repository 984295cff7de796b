/*
 * Fires bullet prefabs on request and enforces a cooldown. Each frame that cooldown also drives a
 * fading muzzle flash, a fading light and a backward recoil. The power-up setters either toggle
 * flags or halve the cooldown. Shot reads those flags to spawn one or three bullets and to adjust
 * each bullet's speed, size, direction and vertical drift.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;



namespace _garmelix
{
    public class Gun : MonoBehaviour
    {

        private float coolDownTime = 0f;
        /// <summary>
        /// Holds the inspector cooldown the first time fast reload is turned on, so turning it off
        /// can restore that value; zero means nothing has been cached yet.
        /// </summary>
        private float coolDownDefault = 0f;

        private float recoilX = 0f;
        /// <summary>
        /// Recoil shift currently applied to localPosition; Update removes last frame's shift
        /// before adding the new one, so offsets never pile up.
        /// </summary>
        private Vector3 recoilOffset = new Vector3(0f, 0f, 0f);

        [SerializeField]
        private GameObject bullet;
        [SerializeField]
        private Vector2 offset; //polozaj metka
        [SerializeField]
        private Quaternion rotation;
        [SerializeField]
        [Range(0.1f, 1.0f)]
        private float coolDown;
        [SerializeField]
        [Range(0.1f, 25.0f)]
        private float range;
        [SerializeField]
        private SpriteRenderer muzzleFire;

        private Bullet bulletComponent;

        private bool fastBullets = false;
        private bool sinusBullets = false;
        private bool bigBullets = false;
        private bool tripleShot = false;

        private void Update()
        {
            coolDownTime = Mathf.Max(0.0f, coolDownTime - Time.deltaTime);
            Color muzzleFireColor = muzzleFire.color;
            Color lightColor = GetComponentInChildren<Light2D>().color;
            // Alpha falls linearly from 1 at firing to 0 at half the cooldown and then stays 0;
            // e.g. coolDown 0.4 with 0.3 left gives 0.75*2-1 = 0.5.
            muzzleFireColor.a = Mathf.Max(0.0f, coolDownTime / coolDown * 2.0f - 1.0f);
            lightColor.a = Mathf.Max(0.0f, coolDownTime / coolDown * 2.0f - 1.0f);
            muzzleFire.color = muzzleFireColor;
            GetComponentInChildren<Light2D>().color = lightColor;

            //recoil back
            transform.localPosition -= recoilOffset;
            // Recoil pushes the gun 0.15 units back along local x at the moment of firing and
            // eases to zero as the cooldown runs out.
            recoilX = Mathf.Max(0f, coolDownTime / coolDown) * -0.15f;
            recoilOffset.x = recoilX;
            transform.localPosition += recoilOffset;
        }
        public void SinusBullets(bool value)
        {
            sinusBullets = value;
        }
        public void FastReload(bool value)
        {
            if (value && 0f == coolDownDefault) coolDownDefault = coolDown;
            // Halves the cached value, not the current one, so repeated calls with true stay at
            // half; e.g. a cached 0.4 becomes 0.2.
            if (value) coolDown = coolDownDefault / 2.0f;
            else coolDown = coolDownDefault;
        }
        public void FastBullets(bool value)
        {
            fastBullets = value;
        }
        public void BigBullets(bool value)
        {
            bigBullets = value;
        }
        public void TripleShot(bool value)
        {
            tripleShot = value;
        }
        public void Shot(bool extra = false)
        {
            if (!enabled) return;
            // extra is set for the triple shot's added bullets, which skip the cooldown check and
            // the sound.
            if (0f != coolDownTime && !extra) return;
            // Every bullet, the extra triple-shot ones included, restarts the cooldown.
            coolDownTime = coolDown;
            if (tripleShot && !extra)
            {
                // The two recursive extra shots spawn before this call's own bullet, which gives
                // three bullets but only one sound.
                for (int i = 0; i < 2; i++)
                    Shot(true);
            }
            if(!extra) GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);

            Debug.Log("shotttt");
            // A negative world x scale means the player has been flipped to face left by
            // PlayerController.flip.
            if (transform.lossyScale.x > 0)
                bulletComponent = Instantiate(bullet, transform.position + (Vector3)offset, rotation).GetComponent<Bullet>();
            else
            {
                // Multiplying by lossyScale mirrors the offset component-wise; the bullet's speed
                // and sprite are then flipped so it travels left.
                bulletComponent = Instantiate(bullet, transform.position + (Vector3)(offset * transform.lossyScale), rotation).GetComponent<Bullet>();
                bulletComponent.speed *= -1;
                bulletComponent.GetComponent<SpriteRenderer>().flipX = true;

            }

            // Scales the prefab's vertical speed by a random factor in [-1, 1], so bullets spread
            // up or down.
            bulletComponent.ySpeed = (2.0f * Random.value - 1.0f) * bulletComponent.ySpeed;

            bulletComponent.sinusBullets = sinusBullets;
            bulletComponent.range = range;
            // Applied after the flip, so the 1.5 factor keeps the sign chosen above.
            if (fastBullets)
                bulletComponent.speed *= 1.5f;
            if (bigBullets)
                bulletComponent.transform.localScale *= 2;
        }
    }
}
