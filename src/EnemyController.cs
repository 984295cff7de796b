/*
 * Counts the enemy on the game manager when it dies, then deactivates it.
 */
using UnityEngine;

namespace _garmelix
{
    public class EnemyController : MonoBehaviour
    {
        public void EnemyDeath()
        {
            GameManager.instance.AddEnemies(1);
            gameObject.SetActive(false);
        }
    }
}
