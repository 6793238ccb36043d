using UnityEngine;

/// <summary>
/// The coins a paying customer leaves on its seat. Collecting them credits the scene's manager
/// and frees the seat; the customer writes coinsPrice and seatId before the coins are cloned.
/// </summary>
public class CoinsCollect : MonoBehaviour {

	public int coinsPrice;
	public int seatId;
	bool isCollected;

	//sceneIndex is the build index of the shop the coins lie in
	public void ClickCoins(int sceneIndex) {
		// The level end collects every coin left, and the customer's own pickup may come after it.
		if (isCollected) {
			return;
		}
		isCollected = true;
		switch (sceneIndex) {
		case 1:
			Gamemanager.instance.updateScore (coinsPrice);
			ShopTable.instance.noOfSeatsFree [seatId] = false;
			ShopTable.instance.activeCoins.Remove (gameObject);
			break;
		case 2:
			AnimalShopGamemanager.instance.updateScore (coinsPrice);
			AnimalShop.instance.noOfSeatsFree [seatId] = false;
			AnimalShop.instance.activeCoins.Remove (gameObject);
			break;
		}
		GameSoundController.instance.playCoinsCollectSound (GetComponent<AudioSource> ());
		Destroy (gameObject);
	}
}
