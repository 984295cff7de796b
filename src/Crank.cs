/*
 * Acts as a two-state lever that flips on each entry by the player or a Bullet-tagged collider. It
 * swaps its sprite to match and plays a sound if an AudioSource is attached. It then raises a
 * serialized UnityEvent, which fires on both flips.
 */
using UnityEngine;
using UnityEngine.Events;

namespace _garmelix
{
    public class Crank : MonoBehaviour
    {
        [SerializeField]
        private UnityEvent Event;
        [SerializeField]
        private Sprite down;
        [SerializeField]
        private Sprite up;

        private SpriteRenderer spriteRenderer;

        private bool isDown = false;
        void Awake()
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag("Player") || other.CompareTag("Bullet"))
            {
                if(GetComponent<AudioSource>())
                    GetComponent<AudioSource>().Play();
                isDown = !isDown;
                // isDown true shows the down sprite; false, including the starting state, shows
                // up.
                if (isDown)
                    spriteRenderer.sprite = down;
                else
                    spriteRenderer.sprite = up;
                Debug.Log("Switching lever...");
                Event.Invoke();
            }
        }
    }
}
