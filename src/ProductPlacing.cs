using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop counter's places, where harvested crops wait to be served or fed to a machine.
/// noOfFreePlacePositions[i] is true while place i holds a product. Each crop may fill at most its
/// basket size (Storage.NoOfHaving) of places at once.
/// </summary>
public class ProductPlacing : MonoBehaviour {

	public static ProductPlacing instance;
	public DatabaseManagement db;

	public GameObject[] productPlaces;
	public bool[] noOfFreePlacePositions;

	void Awake () {
		instance = this;
	}

	//puts noOfCrops of the harvested crop on free places; false when the basket or the counter is full
	public bool collectCrop(string cropName, int noOfCrops) {
		int holding = 0;
		int free = 0;
		for (int i = 0; i < productPlaces.Length; i++) {
			if (!noOfFreePlacePositions [i]) {
				free++;
			} else if (productPlaces [i].tag == cropName) {
				holding++;
			}
		}
		int basket = db.storageProductCount [db.storageProductName.IndexOf (cropName)];
		if (free < noOfCrops || holding + noOfCrops > basket) {
			Gamemanager.instance.increaseStorageCapacityPopup.SetActive (true);
			return false;
		}
		for (int i = 0; i < productPlaces.Length && noOfCrops > 0; i++) {
			if (!noOfFreePlacePositions [i]) {
				placeCrop (productPlaces [i], i, cropName);
				noOfCrops--;
			}
		}
		return true;
	}

	public void placeCrop(GameObject place, int placeId, string cropName) {
		place.tag = cropName;
		place.GetComponent<ItemDrag> ().plate.GetComponent<Image> ().sprite = FarmSpriteController.instance.returnSprite (cropName);
		place.GetComponent<ItemDrag> ().plateId = cropName;
		place.GetComponent<ItemDrag> ().productPlaceId = placeId;
		place.GetComponent<CanvasGroup> ().blocksRaycasts = true;
		noOfFreePlacePositions [placeId] = true;
	}

	//a product has left its place (served, or a corn bowl fed to the popcorn machine): free the place it came from
	public void givenProductToCustomer(GameObject product, int placeId, string productTag) {
		switch (productTag) {
		case "TJuice":
		case "CaJuice":
		case "CuJuice":
			MachineController.instance.freeJuiceGlasses [placeId] = false;
			break;
		case "FFries":
			MachineController.instance.freeFries [placeId] = false;
			break;
		case "PopCorn":
			MachineController.instance.freePopCorns [placeId] = false;
			break;
		case "CBowl":
			MachineController.instance.freeCornBowls [placeId] = false;
			break;
		default:
			noOfFreePlacePositions [placeId] = false;
			break;
		}
		product.GetComponent<ItemDrag> ().resetPlate ();
		product.GetComponent<CanvasGroup> ().blocksRaycasts = false;
		product.tag = "Untagged";
	}
}
