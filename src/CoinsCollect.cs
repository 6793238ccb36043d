using UnityEngine;

/// <summary>
/// A customer's payment: a coin that, once collected, adds its price to the scene's score and frees
/// the customer's seat.
/// </summary>
public class CoinsCollect : MonoBehaviour
{
    public int coinsPrice;
    public int seatId;
    bool collected;

    /// <summary>
    /// A coin counts once: the level end may collect it before its own pickup does.
    /// </summary>
    public void ClickCoins(int sceneIndex)
    {
        if (collected)
        {
            return;
        }
        collected = true;
        switch (sceneIndex)
        {
            case 3:
                FruitShopGameManager.instance.updateScore(coinsPrice);
                FruitShop.instance.noOfSeatsFree[seatId] = false;
                FruitShop.instance.activeCoins.Remove(gameObject);
                break;
        }
        GameSoundController.instance.playCoinsCollectSound(GetComponent<AudioSource>());
        Destroy(gameObject, 1f);
    }
}
