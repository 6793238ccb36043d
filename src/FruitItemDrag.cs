using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A fruit on the shop table or a cut plate on the cutter, dragged by the finger and dropped on the
/// cutter or a customer; it goes back to its place when the drag ends.
/// </summary>
public class FruitItemDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public Vector3 startingPositon;
    public GameObject parent;
    public int sibIndex;

    void Start()
    {
        startingPositon = gameObject.transform.localPosition;
        parent = transform.parent.gameObject;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        sibIndex = gameObject.transform.GetSiblingIndex();
        FruitShopGameManager.instance.fruitDrag = true;
        FruitShopGameManager.instance.inHandObject = gameObject;
        // Drawn above the other panels while dragged; raycasts pass through it to the drop target.
        transform.SetParent(transform.root.transform);
        GetComponent<CanvasGroup>().blocksRaycasts = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!FruitShopGameManager.instance.isGamePaused)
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
        FruitShopGameManager.instance.fruitDrag = false;
        FruitShopGameManager.instance.inHandObject = null;
        transform.SetParent(parent.transform);
        gameObject.transform.localPosition = new Vector2(startingPositon.x, startingPositon.y);
        GetComponent<CanvasGroup>().blocksRaycasts = true;
        gameObject.transform.SetSiblingIndex(sibIndex);
    }
}
