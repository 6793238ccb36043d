/*
 * Lets the player drag a collecting tool out of the UI and over the farm. On each drag event it
 * raycasts the 2D physics world under the pointer and asks a matching animal or pond to give up
 * its product. A drag starts by lifting the item out of its layout parent. Ending the drag, or
 * pausing the game, puts it back in the same parent, slot and position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CollectProducts :MonoBehaviour
,IBeginDragHandler, IDragHandler, IEndDragHandler ,IEventSystemHandler{

    public Vector3 startingPositon;
    public GameObject parent;
    public int sibIndex;

    void Start () {
        // Captured only once, so later layout moves of the item are not picked up.
        startingPositon = this.gameObject.transform.localPosition;
	}

public void Detect () {
        // The ray starts at the pointer's world position and points along -z, so it hits the 2D
        // collider under the pointer.
        RaycastHit2D hit = Physics2D.Raycast((Vector2) Camera.main.ScreenToWorldPoint( Input.mousePosition ), -Vector3.forward);
        if(hit) {
            // The hit is skipped when any UI element is under the pointer, so animals behind
            // panels are not collected from.
            if (!isUiElement()) {
                ColliderDetected(hit.transform.gameObject);
            }
        }
    }

    public void OnBeginDrag(PointerEventData eventData) {
        sibIndex = this.gameObject.transform.GetSiblingIndex();
        parent = this.transform.parent.gameObject;
        this.transform.SetParent(this.transform.root);
        // Once the item stops blocking raycasts, isUiElement no longer counts the dragged item
        // itself.
        this.GetComponent<CanvasGroup>().blocksRaycasts = false;
    }
    public void OnDrag(PointerEventData eventData) {
        if (!AnimalShopGamemanager.instance.isGamePaused) {
            Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mousePosition.z = 100;
            this.gameObject.transform.position = mousePosition;
            // This runs on every drag event, so collectProduct can be called on each frame the
            // item is held over the animal.
            Detect();
        }
        if (AnimalShopGamemanager.instance.isGamePaused ) {
            returnToInitial();
        }
       
    }

    public void OnEndDrag(PointerEventData eventData) {
        this.transform.SetParent(parent.transform);
        // Only x and y are restored; converting the Vector2 back sets local z to 0.
        this.gameObject.transform.localPosition = new Vector2(startingPositon.x, startingPositon.y);
        this.GetComponent<CanvasGroup>().blocksRaycasts = true;
        this.gameObject.transform.SetSiblingIndex(sibIndex);
    }
    public void returnToInitial() {
        this.transform.SetParent(parent.transform);
        this.gameObject.transform.localPosition = new Vector2(startingPositon.x, startingPositon.y);
        this.GetComponent<CanvasGroup>().blocksRaycasts = true;
        this.gameObject.transform.SetSiblingIndex(sibIndex);
    }

    public void ColliderDetected (GameObject detectedObject) {
        switch (this.gameObject.tag) {
            // Each tool works only on its own tag pair, for example a MilkCan over an object
            // tagged Cow.
            case "MilkCan" : if (detectedObject.tag == "Cow") {detectedObject.GetComponent<Animal>().collectProduct(); }break;
            case "EggTray" :if (detectedObject.tag == "Hen") {detectedObject.GetComponent<Animal>().collectProduct(); } break;
            case "WoolBasket" :if (detectedObject.tag == "Sheep") {detectedObject.GetComponent<Animal>().collectProduct(); } break;
            case "FishNet": if (detectedObject.tag == "FishPond") { detectedObject.GetComponent<FishPond>().collectProduct(); }break;
        }
    }
    public bool isUiElement(){
        var pointerEventData = new PointerEventData(EventSystem.current);
        pointerEventData.position = new Vector2(Input.mousePosition.x,Input.mousePosition.y);
        List<RaycastResult> raycastResultList = new List<RaycastResult>();
        EventSystem.current.RaycastAll(pointerEventData, raycastResultList);
        return raycastResultList.Count > 0;
    }
}
