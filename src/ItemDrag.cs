using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// A product in one of the shop's places: a crop on the counter or a machine's juice glass, fries,
/// popcorn or corn bowl. Its tag is the product id ("Untagged" while the place is empty), and it
/// is dragged onto a machine or a customer.
/// </summary>
public class ItemDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {

	public GameObject plate;
	public string plateId;
	public int productPlaceId;

	Vector3 startingPositon;
	GameObject parent;

	void Start () {
		startingPositon = gameObject.transform.localPosition;
	}

	public void OnBeginDrag(PointerEventData eventData) {
		parent = transform.parent.gameObject;
		transform.SetParent (transform.root.transform);
		// Lets the drop reach the machine or customer under the dragged product.
		GetComponent<CanvasGroup> ().blocksRaycasts = false;
	}

	public void OnDrag(PointerEventData eventData) {
		if (!Gamemanager.instance.isGamePaused) {
			Vector3 position = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			position.z = 100;
			gameObject.transform.position = position;
		}
	}

	public void OnEndDrag(PointerEventData eventData) {
		transform.SetParent (parent.transform);
		gameObject.transform.localPosition = startingPositon;
		// A product handed over has been untagged and stays undraggable until its place is filled again.
		GetComponent<CanvasGroup> ().blocksRaycasts = gameObject.tag != "Untagged";
	}

	//empty place look once the product is handed over; the tag and place id are left to the caller
	public void resetPlate() {
		plate.GetComponent<Image> ().sprite = null;
	}
}
