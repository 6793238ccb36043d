using UnityEngine;

/// <summary>
/// The orchard's plots: each fruit's plot stays behind its lock until a tree of that fruit is unlocked.
/// </summary>
public class FruitLand : MonoBehaviour
{
    public static FruitLand instance;
    public GameObject appleLock, mangoLock, grapeLock, bananaLock, berryLock;

    void Awake()
    {
        instance = this;
    }

    public void enableLock(string fruitName)
    {
        switch (fruitName)
        {
            case "Apple":
                appleLock.SetActive(false);
                break;
            case "Mango":
                mangoLock.SetActive(false);
                break;
            case "Grape":
                grapeLock.SetActive(false);
                break;
            case "Banana":
                bananaLock.SetActive(false);
                break;
            case "Berrys":
                berryLock.SetActive(false);
                break;
        }
    }
}
