/*
 * Moves an object back and forth along a list of waypoint objects at constant speed, reversing at
 * each end of the list.
 */
using UnityEngine;


namespace _garmelix
{
    public class WaypointFollower : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] waypoints;
        /// <summary>
        /// Starts heading to index 1 after snapping to index 0, so at least two waypoints are
        /// needed.
        /// </summary>
        private int currentWaypoint = 1;

        [SerializeField]
        private float speed = 5f;
        private bool direction = true;

        void Awake()
        {
            transform.position = waypoints[0].transform.position;
        }
        void Update()
        {
            // A target counts as reached within 0.1 units.
            if (Vector2.Distance(transform.position, waypoints[currentWaypoint].transform.position) < 0.1f)
            {
                // E.g. with three waypoints, reaching 2 flips direction to backward and targets 1
                // and then 0, where it flips forward again.
                if ((currentWaypoint == waypoints.Length - 1) || (currentWaypoint == 0))
                    direction = !direction;
                if (direction)
                    currentWaypoint++;
                else currentWaypoint--;
            }
            transform.position =
                Vector2.MoveTowards(transform.position,
                waypoints[currentWaypoint].transform.position,
                speed * Time.deltaTime);
        }
    }
}
