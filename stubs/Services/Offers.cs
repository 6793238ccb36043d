// Stand-in for the billing-backed level offers: it prints that it would prepare the offer.
using UnityEngine;

public class Offers : MonoBehaviour
{
    public static Offers instance;
    void Awake() { instance = this; }
    public void initializeLevelOffers() { Debug.Log("Offers: level offers initialized"); }
}
