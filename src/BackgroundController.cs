using UnityEngine;

namespace _garmelix
{
    public class BackgroundController : MonoBehaviour
    {
        [SerializeField]
        private Transform player;
        [SerializeField]
        private float mltp;
        private Vector2 lastPosition = Vector2.zero;
        private Vector2 currentPosition;

        void Start()
        {
            // Starts from the player's placed position, so the first frame moves the background
            // by the first step only.
            if (player != null)
            {
                lastPosition = player.position;
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (player == null)
            {
                return;
            }
            currentPosition = player.position;
            // The background moves by mltp times the player's step this frame. For example, mltp
            // 0.5 and a 2-unit step shift it 1 unit.
            transform.Translate(mltp * (currentPosition - lastPosition));
            lastPosition = currentPosition;
        }
    }
}
