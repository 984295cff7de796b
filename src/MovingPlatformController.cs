/*
 * Moves a platform along independent sine paths in x and y, using a shared period T and a separate
 * phase per axis, around a center fixed at startup.
 */
using UnityEngine;


namespace _garmelix
{
    public class MovingPlatformController : MonoBehaviour
    {
        [SerializeField]
        private float ax = 0.0f;
        [SerializeField]
        private float ay = 0.0f;
        [SerializeField]
        private float T = 0.0f;
        [SerializeField]
        private float xfi = 0.0f;
        [SerializeField]
        private float yfi = 0.0f;
        private float dx = 0.0f;
        private float dy = 0.0f;
        private Vector2 startPoint = new Vector2(0.0f, 0.0f);
        private float time = 0;

        void Awake()
        {

            startPoint = transform.position;
            // The center is shifted by the amplitudes, so with zero phase the platform swings
            // between its placed position and twice the amplitude beyond it.
            startPoint = new Vector2(startPoint.x + ax, startPoint.y + ay);
        }

        // Update is called once per frame
        void Update()
        {
            time += Time.deltaTime;
            // Wrapping time into one period keeps the sine argument small over long play.
            time %= T;
            dx = ax * Mathf.Sin(2 * Mathf.PI * time / T + xfi);
            dy = ay * Mathf.Sin(2 * Mathf.PI * time / T + yfi);
            transform.position = new Vector3(startPoint.x + dx, startPoint.y + dy, transform.position.z);
        }
    }
}
