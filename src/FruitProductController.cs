using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The fruit on the shop table: a collected fruit takes a free place, and a fruit or cut plate that
/// has been handed on leaves its place free again.
/// </summary>
public class FruitProductController : MonoBehaviour
{
    public static FruitProductController instance;
    public GameObject[] places;
    //true while a place holds a fruit
    public bool[] noOfFreePlacePosition;
    public int noOfFreePlaceUnlocked;
    public FruitCutter[] cutters;

    void Awake()
    {
        instance = this;
        noOfFreePlacePosition = new bool[places.Length];
    }

    /// <summary>
    /// Puts the fruit on the first free unlocked place; false when every place is taken.
    /// </summary>
    public bool collectProduct(string fruitTag)
    {
        for (int i = 0; i < noOfFreePlaceUnlocked; i++)
        {
            if (!noOfFreePlacePosition[i])
            {
                noOfFreePlacePosition[i] = true;
                places[i].tag = fruitTag;
                places[i].GetComponent<Image>().sprite = FruitSpriteController.instance.returnSprite(fruitTag);
                places[i].SetActive(true);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A served cut plate empties its cutter; a fruit given to the cutter or a customer frees its place.
    /// </summary>
    public void givenProductComplete(GameObject product, string productTag)
    {
        product.GetComponent<FruitItemDrag>().returnToInitial();
        if (productTag == "CuttingPlate")
        {
            for (int i = 0; i < cutters.Length; i++)
            {
                if (cutters[i].cuttingSprite.gameObject == product)
                {
                    cutters[i].resetCutter();
                }
            }
            return;
        }
        int placeId = System.Array.IndexOf(places, product);
        noOfFreePlacePosition[placeId] = false;
        product.tag = "Untagged";
        product.SetActive(false);
    }
}
