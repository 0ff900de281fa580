// Stands in for the Camera Path Animator asset. Here it really moves animationObject along its points over duration
// seconds of scaled time, and calls each event point's method (SendMessage) once a play-through when passing it.
using System.Collections.Generic;
using UnityEngine;

public class CameraPathAnimator : MonoBehaviour
{
	public Transform animationObject;
	public Vector3[] points;
	public float duration;
	public bool isPlaying;

	float progress;
	List<PathEvent> pathEvents = new List<PathEvent>();

	class PathEvent
	{
		public float percent;
		public GameObject target;
		public string methodName;
		public bool fired;
	}

	void Awake()
	{
		if (animationObject == null)
			animationObject = transform;
	}

	public void AddEvent(float percent, GameObject target, string methodName)
	{
		pathEvents.Add(new PathEvent { percent = percent, target = target, methodName = methodName });
	}

	public void Play()
	{
		if (progress >= 1)
			Stop();
		isPlaying = true;
	}

	public void Pause()
	{
		isPlaying = false;
	}

	public void Stop()
	{
		isPlaying = false;
		progress = 0;
		foreach (PathEvent pathEvent in pathEvents)
			pathEvent.fired = false;
	}

	void Update()
	{
		if (!isPlaying || points == null || points.Length == 0)
			return;
		progress = duration > 0 ? Mathf.Min(1, progress + Time.deltaTime / duration) : 1;
		animationObject.position = PointAt(progress);
		if (progress >= 1)
			isPlaying = false;
		foreach (PathEvent pathEvent in pathEvents.ToArray())
		{
			if (!pathEvent.fired && pathEvent.percent <= progress)
			{
				pathEvent.fired = true;
				pathEvent.target.SendMessage(pathEvent.methodName);
			}
		}
	}

	Vector3 PointAt(float percent)
	{
		float length = 0;
		for (int i = 1; i < points.Length; i++)
			length += Vector3.Distance(points[i - 1], points[i]);
		float left = length * percent;
		for (int i = 1; i < points.Length; i++)
		{
			float segment = Vector3.Distance(points[i - 1], points[i]);
			if (segment > 0 && left <= segment)
				return points[i - 1] + (points[i] - points[i - 1]) * (left / segment);
			left -= segment;
		}
		return points[points.Length - 1];
	}
}
