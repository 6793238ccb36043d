/*
 * Stores grow times and prices for six crops, plus price and status values for six made items.
 * Callers fill these through initializeSeedsGrowingTime and assaignItemsPrice and read them back
 * through returnPrice and the public fields. Every value is 0 until its setter runs. The static
 * instance is assigned in Start, so it is still null during any object's Awake.
 */
using UnityEngine;
using System.Collections.Generic;



public class SeedsGrowing : MonoBehaviour
{
    public static SeedsGrowing instance;
    public int tomatoGrowTime;
    public int carrotGrowTime;
    public int brinjalGrowTime;
    public int cornGrowTime;
    public int potatoGrowTime;
    public int cucumberGrowTime;


    int tomatoPrice;
    int carrotPrice;
    int brinjalPrice;
    int cornPrice;
    int potatoPrice;
    int cucumberPrice;

    public int totalTomatoSeeds;
    public int totalCarrotSeeds;
    public int totalBrinjalSeeds;
    public int totalCornSeeds;
    public int totalPotatoSeeds;
    public int totalCucumberSeeds;

    /// <summary>
    /// Status values stored as given by assaignItemsPrice, one per item id.
    /// </summary>
    public int tJuiceStatus;
    public int caJuiceStatus;
    public int cuJuiceStatus;
    public int fFriesStatus;
    public int popCornStatus;
    public int cBowlStatus;


    int fFriesPrice;
    int popCornPrice;
    int tJuicePrice;
    int caJuicePrice;
    int cuJuicePrice;
    int cBowlPrice;

    static Dictionary<string, int> mv;

    // Start is called before the first frame update
    void Start()
    {
        instance = this;
    }


    /// <summary>
    /// Ids are case-sensitive crop names. An unknown id matches no case and changes nothing,
    /// without an error.
    /// </summary>
    public void initializeSeedsGrowingTime(string id, int value, int price)
    {
        switch (id)
        {
            case "Tomato":
                tomatoGrowTime = value;
                tomatoPrice = price;
                break;
            case "Carrot":
                carrotGrowTime = value;
                carrotPrice = price;
                break;
            case "Brinjal":
                brinjalGrowTime = value;
                brinjalPrice = price;
                break;
            case "Corn":
                cornGrowTime = value;
                cornPrice = price;
                break;
            case "Potato":
                potatoGrowTime = value;
                potatoPrice = price;
                break;
            case "Cucumber":
                cucumberGrowTime = value;
                cucumberPrice = price;
                break;

        }

    }

    /// <summary>
    /// Item ids such as "TJuice" and "CBowl" share returnPrice with the crop ids, so the two id
    /// sets must not overlap. An unknown id is ignored.
    /// </summary>
    public void assaignItemsPrice(string id, int Price, int status)
    {
        switch (id)
        {

            case "TJuice":
                tJuicePrice = Price;
                tJuiceStatus = status;
                break;
            case "CaJuice":
                caJuicePrice = Price;
                caJuiceStatus = status;
                break;
            case "CuJuice":
                cuJuicePrice = Price;
                cuJuiceStatus = status;
                break;
            case "PopCorn":
                popCornPrice = Price;
                popCornStatus = status;
                break;
            case "FFries":
                fFriesPrice = Price;
                fFriesStatus = status;
                break;
            case "CBowl":
                cBowlPrice = Price;
                cBowlStatus = status;
                break;

        }

    }

    public int returnPrice(string id)
    {
        // Defaulting to 0 makes an unknown id and an unset price return the same value. Example:
        // returnPrice("Tomato") gives 0 before any setup, and 5 after
        // initializeSeedsGrowingTime("Tomato", 30, 5).
        int price = 0;
        switch (id)
        {

            case "Tomato":
                price = tomatoPrice;
                break;
            case "Carrot":
                price = carrotPrice;
                break;
            case "Brinjal":
                price = brinjalPrice;
                break;
            case "Corn":
                price = cornPrice;
                break;
            case "Potato":
                price = potatoPrice;
                break;
            case "Cucumber":
                price = cucumberPrice;
                break;

            case "TJuice":
                price = tJuicePrice;
                break;
            case "CaJuice":
                price = caJuicePrice;
                break;
            case "CuJuice":
                price = cuJuicePrice;
                break;
            case "PopCorn":
                price = popCornPrice;
                break;
            case "FFries":
                price = fFriesPrice;
                break;
            case "CBowl":
                price = cBowlPrice;
                break;



        }
        return price;

    }
    
}
