/*
 * Bobs a pickup up and down around its starting height. When the player touches it, the pickup is
 * hidden, its collider is removed, its sound plays, the configured event is raised, and the object
 * is destroyed five seconds later.
 */
using UnityEngine;
using UnityEngine.Events;


namespace _garmelix
{
    public class ItemCarrier : MonoBehaviour
    {
        [SerializeField]
        UnityEvent action;

        [Header("Amplitude [u]"), Min(0)]
        [SerializeField]
        private float A;
        [Header("frequency [Hz]"), Range(0.0f, 5.0f)]
        [SerializeField]
        private float f;


        private Vector2 startPosition;

        private float time = 0;
        private Vector2 position;


        void Start()
        {
            startPosition = transform.position;
            position = startPosition;
        }

        void Update()
        {
            time += Time.deltaTime;
            // Sine bob with amplitude A units at f cycles per second; e.g. with A 0.5 and f 1, it
            // reaches +0.5 a quarter second in.
            position.y = startPosition.y + A * Mathf.Sin(f * time * 2.0f * Mathf.PI);
            transform.position = position;
        }
        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.gameObject.tag != "Player")
            {
                return;
            }
            // ExtraLife pickups are left to PlayerController, which takes them only below three
            // lives.
            if (gameObject.tag == "ExtraLife")
                return;

            Debug.Log("Item collected");

            // Destruction is deferred so the audio source can keep playing after the item is
            // hidden.
            Invoke("SelfDestroy", 5f);

            foreach (SpriteRenderer _renderer in GetComponentsInChildren<SpriteRenderer>())
            {
                _renderer.enabled = false;
            }
            // Removing the collider keeps a second trigger from collecting the item again during
            // the delay.
            Destroy(GetComponent<CircleCollider2D>());
            if (GetComponent<AudioSource>())
                GetComponent<AudioSource>().Play();
            action.Invoke();
        }

        void SelfDestroy()
        {
            Destroy(gameObject);
        }
    }
}
