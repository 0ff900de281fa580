// Stands in for Simple Waypoint System (SWS.PathManager, SWS.splineMove). Here splineMove really moves its object
// from waypoint to waypoint at its speed in scaled time, facing the next waypoint, and invokes each waypoint's event
// on reaching it (the last one marks the path's end).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace SWS
{
	public class PathManager : MonoBehaviour
	{
		public Transform[] waypoints;
	}

	public class splineMove : MonoBehaviour
	{
		public PathManager pathContainer;
		public float speed = 5;
		public List<UnityEvent> events;

		int currentPoint;
		bool moving;
		bool paused;

		public void StartMove()
		{
			if (pathContainer == null)
			{
				Debug.Log("pathContainer is NULL");
				return;
			}
			if (events == null)
				events = new List<UnityEvent>();
			while (events.Count < pathContainer.waypoints.Length)
				events.Add(new UnityEvent());
			currentPoint = 0;
			moving = true;
			paused = false;
		}

		public void Pause()
		{
			paused = true;
		}

		public void Resume()
		{
			paused = false;
		}

		public void Stop()
		{
			moving = false;
			paused = false;
		}

		void Update()
		{
			float step = speed * Time.deltaTime;
			while (moving && !paused && step > 0)
			{
				Vector3 target = pathContainer.waypoints[currentPoint].position;
				float distance = Vector3.Distance(transform.position, target);
				if (distance > step)
				{
					transform.LookAt(target);
					transform.position += (target - transform.position) * (step / distance);
					return;
				}
				transform.position = target;
				step -= distance;
				int reached = currentPoint++;
				if (currentPoint >= pathContainer.waypoints.Length)
					moving = false;
				events[reached].Invoke();
			}
		}
	}
}
