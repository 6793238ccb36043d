// Stand-in for the analytics service's game events: it prints them.
using UnityEngine;

public class GameEvents : MonoBehaviour
{
    public static GameEvents instance;
    void Awake() { instance = this; }
    public void unlockShop(string shopName) { Debug.Log("GameEvents: shop unlocked " + shopName); }
}
