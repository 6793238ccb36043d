using UnityEngine;

/// <summary>
/// Buys the coin and gem packs and the No-Ads product through the store. A paid pack is credited through
/// the buyCoins / buyGems of the scene's manager, which sits on the same object.
/// </summary>
public class InApp_NoAds : MonoBehaviour
{
    public GameObject noAddsButton;

    public void purchaseGems(int no_Of_gems)
    {
        if (Billing.Purchase("gems" + no_Of_gems)) SendMessage("buyGems", no_Of_gems);
    }

    public void purchaseCoins(int no_Of_Coins)
    {
        if (Billing.Purchase("coins" + no_Of_Coins)) SendMessage("buyCoins", no_Of_Coins);
    }

    // The No-Ads button shows until the product is owned.
    public void chekNoAddsButton()
    {
        noAddsButton.SetActive(!Billing.Owns("noads"));
    }
}
