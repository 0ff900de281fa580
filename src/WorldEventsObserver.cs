/*
 * Animates the world button's name label with DOTween for each button state: normal resets the
 * scale at once, highlight pulses it without end, and pressed shrinks it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class WorldEventsObserver : MonoBehaviour 
{
	private Transform worldName;

	void Start() 
	{
		worldName = transform.FindChild ("TextWorldName");
		if(worldName==null )
		{
			Debug.Log ("Obj is NULL");
		}
	}
	
	public void ButtonNormal()
	{
		if(worldName!=null )
		{
			// DOKill first stops any running tween on the label, so the new scale does not fight a
			// looping highlight tween.
			worldName.DOKill(false);
			worldName.DOScale(new Vector3(1,1,1),0);
		}
	}
	public void ButtonHighlighted()
	{
		if(worldName!=null )
		{
			worldName.DOKill(false);
			worldName.DOScale(new Vector3(1.1F,1.1F,1.1F), 0.5F).SetEase(Ease.InOutSine).SetLoops(-1,LoopType.Yoyo);
		}
	}
	public void ButtonPressed()
	{
		if(worldName!=null)
		{
			worldName.DOKill(false);
			worldName.DOScale(new Vector3(0.9f,0.9f,0.9f), 0.5F).SetEase(Ease.InOutSine).SetLoops(0,LoopType.Yoyo);
		}
	}
	public void ButtonDisable()
	{
	}
}
