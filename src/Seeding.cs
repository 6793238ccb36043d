/*
 * Makes a UI seed item draggable onto farm fields. OnBeginDrag remembers the item's parent, moves
 * it to the hierarchy root and stops it blocking raycasts. OnDrag then follows the pointer and
 * raycasts every frame, passing the item's tag to placeSeeds on any object tagged "Field". Ending
 * the drag, or a pause during the drag, puts the item back under the remembered parent at its
 * start position.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

public class Seeding : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public Vector3 startingPositon;
    public GameObject parent;
    // Start is called before the first frame update
    void Start()
    {
        startingPositon = gameObject.transform.localPosition;
    }

    public void Detect()
    {
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), -Vector3.forward);
        // Hits are ignored while FarmGameUI reports the pointer over a UI element.
        if (hit && !FarmGameUI.instance.isUiElement())
        {
            if (hit.transform.gameObject.tag == "Field")
            {
                // Runs on every drag event over a field, so placeSeeds can receive repeated calls
                // for the same field in one drag.
                hit.transform.gameObject.GetComponent<FarmingLand>().placeSeeds(gameObject.tag);
            }

        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        parent = transform.parent.gameObject;
        transform.SetParent(transform.root.transform);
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
        // A pause mid-drag snaps the item back at once. OnEndDrag later repeats the same return
        // using the same parent.
        if (Gamemanager.instance.isGamePaused)
        {
            returnInitial();
        }


    }
    public void OnEndDrag(PointerEventData eventData)
    {
        transform.SetParent(parent.transform);
        // Converting through Vector2 restores x and y but sets local z to 0.
        gameObject.transform.localPosition = new Vector2(startingPositon.x, startingPositon.y);
        GetComponent<CanvasGroup>().blocksRaycasts = true;
    }
    public void returnInitial()
    {
        transform.SetParent(parent.transform);
        gameObject.transform.localPosition = new Vector2(startingPositon.x, startingPositon.y);
        GetComponent<CanvasGroup>().blocksRaycasts = true;


    }




}
