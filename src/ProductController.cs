using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the produce on the shop's table places. Each unlocked place holds one kind of produce, up
/// to that product's capacity, as items the customers are served from.
/// </summary>
public class ProductController : MonoBehaviour
{
    public static ProductController instance;
    public AnimalSpriteController animalSprite;

    public List<string> productName = new List<string>();
    public List<int> productCapacity = new List<int>();

    public int noOfFreePlaceUnlocked;
    // true means the place holds produce.
    public bool[] noOfFreePlacePosition;
    // The children of a place are its item slots.
    public GameObject[] places;
    public string[] placeProduct;
    public int[] placeCount;

    Dictionary<string, int> capacities = new Dictionary<string, int>();

    void Awake()
    {
        instance = this;
    }

    public void initializeProductValues()
    {
        for (int i = 0; i < productName.Count; i++)
        {
            capacities[productName[i]] = productCapacity[i];
        }
        placeProduct = new string[places.Length];
        placeCount = new int[places.Length];
    }

    /// <summary>
    /// Puts an animal's produce on the tables: a place already holding it takes it while there is
    /// room, else an empty place. Returns false when no place can take it.
    /// </summary>
    public bool collectProduct(string animalTag, int count)
    {
        string product = returnProductName(animalTag);
        int capacity = 0;
        capacities.TryGetValue(product, out capacity);
        int place = -1;
        for (int i = 0; i < noOfFreePlaceUnlocked && place < 0; i++)
        {
            if (noOfFreePlacePosition[i] && placeProduct[i] == product && placeCount[i] + count <= capacity)
            {
                place = i;
            }
        }
        for (int i = 0; i < noOfFreePlaceUnlocked && place < 0; i++)
        {
            if (!noOfFreePlacePosition[i] && count <= capacity)
            {
                place = i;
            }
        }
        if (place < 0)
        {
            AnimalShopGamemanager.instance.storageErrorPopUp.SetActive(true);
            return false;
        }
        noOfFreePlacePosition[place] = true;
        placeProduct[place] = product;
        Transform slots = places[place].transform;
        for (int i = 0; i < slots.childCount && count > 0; i++)
        {
            GameObject item = slots.GetChild(i).gameObject;
            if (!item.activeSelf)
            {
                item.tag = product;
                item.GetComponent<Image>().sprite = animalSprite.returnSprite(product);
                item.GetComponent<AnimalItemDrag>().productPlaceId = place;
                item.SetActive(true);
                placeCount[place]++;
                count--;
            }
        }
        return true;
    }

    /// <summary>
    /// A served item leaves its place; the place is free again once its last item is gone.
    /// </summary>
    public void givenProductComplete(GameObject product, int productPlaceId, string productTag)
    {
        product.GetComponent<AnimalItemDrag>().returnToInitial();
        product.SetActive(false);
        product.tag = "Untagged";
        placeCount[productPlaceId]--;
        if (placeCount[productPlaceId] <= 0)
        {
            placeProduct[productPlaceId] = "";
            noOfFreePlacePosition[productPlaceId] = false;
        }
        // The level 1 help counts the milk served before it shows the way to the farm.
        if (productTag == "Milk")
        {
            AnimalShopGamemanager.instance.anmlUnlock.showEnterFarmHelp();
        }
    }

    public string returnProductName(string animalTag)
    {
        switch (animalTag)
        {
            case "Cow":
                return "Milk";
            case "Hen":
                return "Egg";
            case "Sheep":
                return "Wool";
            case "FishPond":
                return "Fish";
        }
        return "";
    }
}
