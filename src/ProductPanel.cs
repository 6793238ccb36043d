/*
 * Forwards pointer and drop events on a product panel to its CustomerController. Hovering during a
 * drag asks the customer to check the dragged item, leaving dims it, and a drop submits the item
 * as an order.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ProductPanel : MonoBehaviour , IPointerEnterHandler,IPointerExitHandler,IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler {

	public CustomerController customer;
	
	public void OnPointerEnter(PointerEventData eventData)
	{
		// Any exception from the customer calls is printed rather than thrown.
		try
		{
			if(eventData.dragging)
			{
				if(customer.checkGlow(eventData.pointerDrag.gameObject))
				{
					
				}
			}
		}
		catch(System.Exception ex)
		{
			print(ex);
		}
	}
	public void OnPointerExit(PointerEventData eventData)
	{
		try
		{
			customer.makeDim();
			if(eventData.dragging)
			{
				customer.makeDim();
			}
		}
		catch(System.Exception ex)
		{
			print(ex);
		}
	}
	public void OnBeginDrag(PointerEventData eventData)
	{
	}
	public void OnDrag(PointerEventData eventData)
	{
	}
	
	public void OnEndDrag(PointerEventData eventData)
	{
	}
	
	
	
	public void OnDrop(PointerEventData eventData)
	{
		

		// Drops count only with at most one touch. A mouse gives 0 touches and passes.
		if(Input.touchCount<=1)
		{
			customer.checkOrder(eventData.pointerDrag.gameObject);
			customer.makeDim();
		}
		
	}
}
