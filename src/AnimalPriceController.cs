using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Prices of the shop's items at their current status; a product's tag is its item name.
/// </summary>
public class AnimalPriceController : MonoBehaviour
{
    public static AnimalPriceController instance;
    Dictionary<string, int> prices = new Dictionary<string, int>();

    void Awake()
    {
        instance = this;
    }

    public void setPrice(string itemName, int price)
    {
        prices[itemName] = price;
    }

    /// <summary>
    /// 0 for a product with no price.
    /// </summary>
    public int getPrice(string productTag)
    {
        int price = 0;
        prices.TryGetValue(productTag, out price);
        return price;
    }
}
