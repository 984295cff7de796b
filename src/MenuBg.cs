using UnityEngine;

namespace _garmelix
{
    /// <summary>
    /// Scrolls a menu background right and wraps it back to its start position.
    /// </summary>
    public class MenuBg : MonoBehaviour
    {
        private Vector3 startPos;
        [SerializeField]
        private float velocityX;
        [SerializeField]
        private float maxX;
        // Start is called before the first frame update
        void Start()
        {
            startPos = transform.position;
        }

        // Update is called once per frame
        void Update()
        {
            transform.Translate(velocityX * Time.deltaTime, 0f, 0f);

            if (transform.position.x > maxX)
            {
                // Carries the overshoot past maxX into the wrapped position, so the scroll speed
                // stays even.
                float x = transform.position.x - maxX;
                transform.position = startPos;
                transform.Translate(x, 0f, 0f);
            }
        }
    }
}
