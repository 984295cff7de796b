/*
 * Sits on a child of a dog and, while any non-Bullet collider stays in its trigger, calls the
 * parent Dog's Jump every physics step. It relies on Jump's ground check to avoid stacked jumps.
 */
using UnityEngine;

namespace _garmelix
{
    public class DogDetector : MonoBehaviour
    {
        [SerializeField]
        private Dog dog;
        [SerializeField]
        private BoxCollider2D boxCollider2D;

        // Start is called before the first frame update
        void Start()
        {
            // Overrides the inspector reference with the Dog on the parent object.
            dog = transform.parent.GetComponent<Dog>();
        }

        private void OnTriggerStay2D(Collider2D collision)
        {
            if (!collision.CompareTag("Bullet"))
            {
                Debug.Log("Dog jump");
                dog.Jump();
            }
        }
    }
}
