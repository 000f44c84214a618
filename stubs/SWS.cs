// Stand-in for the SWS waypoint-movement package: a path of waypoints, and a mover that walks its
// object along one, a little each step, and raises PathEnd at the path's end.
using System;
using UnityEngine;

namespace SWS
{
    public class PathManager : MonoBehaviour
    {
        public Transform[] waypoints;
    }

    public class splineMove : MonoBehaviour
    {
        public PathManager pathContainer;
        public bool reverse;
        public int startPoint;
        public float speed = 2;
        public event Action PathEnd;
        int point;
        bool moving;

        // Places the object on the waypoint startPoint and walks on from there, backwards when reverse.
        public void StartMove() {
            point = startPoint;
            transform.position = pathContainer.waypoints[point].position;
            moving = true;
        }

        void Update() {
            if (!moving) return;
            Vector3 target = pathContainer.waypoints[point].position;
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
            if (Vector3.Distance(transform.position, target) > 0) return;
            point += reverse ? -1 : 1;
            if (point < 0 || point >= pathContainer.waypoints.Length) {
                moving = false;
                if (PathEnd != null) PathEnd();
            }
        }
    }
}
