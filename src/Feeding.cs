/*
 * Makes a food item draggable over the game world and feeds whatever it passes over. Dragging
 * lifts the item under the root with raycast blocking off, follows the pointer and calls Detect on
 * every drag event. Ending the drag or pausing the game puts it back under its old parent, at its
 * start position and sibling index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class Feeding : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {

	public Vector3 startingPositon;
	public GameObject parent;
	public int sibIndex;
	// Use this for initialization
	void Start () {
		startingPositon=gameObject.transform.localPosition;
	}
	
	public void Detect ()
	{
		// Casts a 2D physics ray at the pointer; a pointer over any UI, or a hit on the object
		// named Land, feeds nothing. Fish food feeds only a FishPond, any other non-pond hit is
		// treated as an Animal, and other food over a pond does nothing. Because Detect runs on
		// every drag event, feedAnimal can be called repeatedly while the item hovers.
		RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), -Vector3.forward);
		if(hit && !isUiElement() && hit.transform.gameObject.name != "Land")
		{

			if (gameObject.tag == "FishFood" && hit.transform.gameObject.tag == "FishPond") {
				hit.transform.gameObject.GetComponent<FishPond>().feedAnimal(gameObject.tag);
			}
			else if(hit.transform.gameObject.tag != "FishPond")
			{
				hit.transform.gameObject.GetComponent<Animal>().feedAnimal(gameObject.tag);
			}

		}
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		sibIndex = gameObject.transform.GetSiblingIndex ();
		parent = transform.parent.gameObject;
		transform.SetParent (transform.root.transform);
		// With raycast blocking off, UI raycasts skip the dragged item, so isUiElement sees only
		// what lies beneath it.
		GetComponent<CanvasGroup> ().blocksRaycasts = false;
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (!AnimalShopGamemanager.instance.isGamePaused) {
			Vector3 mPos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			mPos.z = 100;
			gameObject.transform.position = mPos;
			Detect ();
		}
		if (AnimalShopGamemanager.instance.isGamePaused) {
			returnToInitial ();
		}
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		transform.SetParent(parent.transform);
		gameObject.transform.localPosition = new Vector2(startingPositon.x,startingPositon.y);
		GetComponent<CanvasGroup> ().blocksRaycasts = true;
		gameObject.transform.SetSiblingIndex (sibIndex);
	}

	public void returnToInitial()
	{
		transform.SetParent(parent.transform);
		gameObject.transform.localPosition = new Vector2(startingPositon.x,startingPositon.y);
		GetComponent<CanvasGroup> ().blocksRaycasts = true;
		gameObject.transform.SetSiblingIndex (sibIndex);
	}

	public bool isUiElement ()
	{
		PointerEventData eventData = new PointerEventData (EventSystem.current);
		eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		List<RaycastResult> results = new List<RaycastResult>();
		EventSystem.current.RaycastAll(eventData, results);
		return results.Count>0;
	}
}
