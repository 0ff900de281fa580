// Stands in for the Google Analytics v4 plug-in (GoogleAnalyticsV4, EventHitBuilder). Here it prints each hit.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void LogScreen(string title)
	{
		Debug.Log("[GA] screen " + title);
	}

	public void LogEvent(EventHitBuilder builder)
	{
		Debug.Log("[GA] event " + builder.eventCategory + "/" + builder.eventAction);
	}
}

public class EventHitBuilder
{
	internal string eventCategory = string.Empty;
	internal string eventAction = string.Empty;

	public EventHitBuilder SetEventCategory(string eventCategory)
	{
		this.eventCategory = eventCategory;
		return this;
	}

	public EventHitBuilder SetEventAction(string eventAction)
	{
		this.eventAction = eventAction;
		return this;
	}
}
