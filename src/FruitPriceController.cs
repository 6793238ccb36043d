using UnityEngine;

/// <summary>
/// Prices of what the fruit shop sells, as the database gives them for the items' current status.
/// </summary>
public class FruitPriceController : MonoBehaviour
{
    public static FruitPriceController instance;
    int applePrice;
    int appleCutPrice;
    int mangoCutPrice;
    int bananaCutPrice;

    void Awake()
    {
        instance = this;
    }

    public void setPrice(string itemName, int price)
    {
        switch (itemName)
        {
            case "Apple":
                applePrice = price;
                break;
            case "AC":
                appleCutPrice = price;
                break;
            case "MC":
                mangoCutPrice = price;
                break;
            case "BC":
                bananaCutPrice = price;
                break;
        }
    }

    /// <summary>
    /// Cut plates all carry the tag CuttingPlate, so their name (AC, MC, BC) tells the fruit; a whole
    /// fruit is known by its tag. Anything else is worth 0.
    /// </summary>
    public int getPrice(GameObject product)
    {
        switch (product.name)
        {
            case "AC":
                return appleCutPrice;
            case "MC":
                return mangoCutPrice;
            case "BC":
                return bananaCutPrice;
        }
        if (product.tag == "Apple")
        {
            return applePrice;
        }
        return 0;
    }
}
