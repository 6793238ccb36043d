/*
 * A draggable sickle that, while the pointer moves and the game is not paused, follows the pointer
 * and cuts the crop of any field plot under it. Each drag step calls Detect, so one sweep across
 * several plots reaches each of them. On release the sickle goes back under its old parent at its
 * starting place.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The sickle of the sickle popup: dragged over a ripe plot, it cuts the crop.
/// </summary>
public class Sickle : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public Vector3 startingPositon;
    public GameObject parent;

    void Start()
    {
        startingPositon = gameObject.transform.localPosition;
    }

    public void Detect()
    {
        // The ray starts at the pointer's world position and points along -forward, so it finds
        // the 2D collider under the pointer.
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), -Vector3.forward);
        // Skipped while the pointer is over a UI element, so dragging across panels cuts nothing.
        if (hit && !FarmGameUI.instance.isUiElement())
        {
            if (hit.transform.gameObject.tag == "Field")
            {
                hit.transform.gameObject.GetComponent<FarmingLand>().cuttingTheCrop();
            }
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        parent = transform.parent.gameObject;
        transform.SetParent(transform.root.transform);
        // Turned off during the drag so the sickle does not block pointer events to what lies
        // under it.
        GetComponent<CanvasGroup>().blocksRaycasts = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!Gamemanager.instance.isGamePaused)
        {
            Vector3 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            position.z = 100;
            gameObject.transform.position = position;
            Detect();
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        transform.SetParent(parent.transform);
        // Only x and y are restored, so the local z becomes 0.
        gameObject.transform.localPosition = new Vector2(startingPositon.x, startingPositon.y);
        GetComponent<CanvasGroup>().blocksRaycasts = true;
    }
}
