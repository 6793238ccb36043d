/*
 * Receives pointer events for a customer's product area and passes them to the linked
 * AnimalCustomerController: hovering with a dragged item highlights a matching slot, leaving
 * undoes it, and a drop tries to fill the order.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AnimalProductPlane : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler
{

    public AnimalCustomerController customer;
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Exceptions, such as a drag with no pointerDrag object, are printed instead of thrown.
        try
        {
            if (eventData.dragging)
            {
                if (customer.checkGlow(eventData.pointerDrag.gameObject))
                {

                }
            }
        }
        catch (System.Exception e)
        {
            print(e);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        try
        {
            if (eventData.dragging)
            {
                customer.makeDim();
            }
        }
        catch (System.Exception e)
        {
            print(e);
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
        if (Input.touchCount <= 1)
        {
            customer.checkOrder(eventData.pointerDrag.gameObject);
            // makeDim runs after checkOrder, so the slot enlarged on hover is restored whether or
            // not the product was accepted.
            customer.makeDim();
        }
    }
}
