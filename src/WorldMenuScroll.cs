using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class WorldMenuScroll : MonoBehaviour 
{
	
	private ScrollRect scrollRectRef;
	private RectTransform scrollTransformRef;
	private RectTransform scrollContentRef;
	private RectTransform selectedObjectRectTransformRef;
	
	public RectTransform MaskTransform;
	public float scrollSpeed=10F;
	
	private GameObject selectedObjectRef;
	
	private int currIndex;
	private int prevIndex=-1;
	private bool bFirst=true;
	
	
	void Awake() 
	{
		scrollRectRef = GetComponent<ScrollRect>();
		scrollTransformRef = scrollRectRef.GetComponent<RectTransform>();
		scrollContentRef = scrollRectRef.content;
	}
	
	void Update()
	{
		//If no thing is seelcted just return
		selectedObjectRef = EventSystem.current.currentSelectedGameObject;
		if(selectedObjectRef==null)
			return;
		
		//Check if the selected is inside the scroll content
		if(selectedObjectRef.transform.parent!=scrollContentRef.transform)
		{
			return;
		}


		//Get the index
		currIndex = selectedObjectRef.transform.GetSiblingIndex();
		
		//Check if this is a new selection
		if(currIndex==prevIndex)
		{
			return;
		}
		
		prevIndex=currIndex;
		
		
		//Check if this is the first tiem it is selected
		//If it is first just snap
		//If there is a history then smooth scroll
		RectTransform curItemRectTransform=selectedObjectRef.GetComponent<RectTransform>();
		if(bFirst)
		{
			bFirst=false;
			SnapToItem(curItemRectTransform); 
		}
		else
		{
			MoveToItem(curItemRectTransform);
		}
	}
	
	public void SnapToItem( RectTransform target)
	{
		// Item is here
		// We must transform it to anchored coordinates which are defined
		// in the Content's rect.
		Canvas.ForceUpdateCanvases();
		scrollContentRef.anchoredPosition = (Vector2)scrollRectRef.transform.InverseTransformPoint(scrollContentRef.position) - (Vector2)scrollRectRef.transform.InverseTransformPoint(target.position);

	}
	
	public void MoveToItem( RectTransform target)
	{
		Vector2 targetPosition = (Vector2)scrollRectRef.transform.InverseTransformPoint(scrollContentRef.position) - (Vector2)scrollRectRef.transform.InverseTransformPoint(target.position);

		scrollContentRef.DOAnchorPos(targetPosition,0.5f);
	}
}
