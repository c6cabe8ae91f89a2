/*
 * Holds an ordered list of scene transforms as a path: other code reads its length and each
 * point's current world position by index, and in the editor it draws yellow lines between
 * consecutive points with a small sphere on each.
 */
using UnityEngine;

namespace KitchenTD.Path
{
    public class PathDefinition : MonoBehaviour
    {
        [SerializeField] private Transform[] waypoints;

        public int WaypointCount => waypoints.Length;

        /// <summary>
        /// Reads the transform's position at call time, so moving a waypoint object moves the path;
        /// the index must be in 0..WaypointCount-1.
        /// </summary>
        public Vector3 GetWaypoint(int index)
        {
            return waypoints[index].position;
        }

        private void OnDrawGizmos()
        {
            if (waypoints == null || waypoints.Length < 2)
                return;

            Gizmos.color = Color.yellow;
            for (int i = 0; i < waypoints.Length - 1; i++)
            {
                // A segment touching an unassigned slot is skipped, and so is the sphere for point
                // i.
                if (waypoints[i] == null || waypoints[i + 1] == null)
                    continue;

                Gizmos.DrawLine(waypoints[i].position, waypoints[i + 1].position);
                Gizmos.DrawSphere(waypoints[i].position, 0.1f);
            }
            // The loop marks every point but the last, so it is drawn here unless unassigned.
            if (waypoints[waypoints.Length - 1] != null)
                Gizmos.DrawSphere(waypoints[waypoints.Length - 1].position, 0.1f);
        }
    }
}
