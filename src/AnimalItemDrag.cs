using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A product on a table place, dragged onto a customer's order; its tag is the product.
/// </summary>
public class AnimalItemDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public int productPlaceId;
    Vector3 startingPositon;
    GameObject parent;
    int sibIndex;

    void Start()
    {
        startingPositon = gameObject.transform.localPosition;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        sibIndex = gameObject.transform.GetSiblingIndex();
        parent = transform.parent.gameObject;
        transform.SetParent(transform.root);
        // The customer's plane under the pointer must get the drop, not this item.
        GetComponent<CanvasGroup>().blocksRaycasts = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!AnimalShopGamemanager.instance.isGamePaused)
        {
            Vector3 mPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mPos.z = 100;
            gameObject.transform.position = mPos;
        }
        else
        {
            returnToInitial();
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        returnToInitial();
    }

    public void returnToInitial()
    {
        if (parent != null)
        {
            transform.SetParent(parent.transform);
            gameObject.transform.localPosition = new Vector2(startingPositon.x, startingPositon.y);
            GetComponent<CanvasGroup>().blocksRaycasts = true;
            gameObject.transform.SetSiblingIndex(sibIndex);
            parent = null;
        }
    }
}
