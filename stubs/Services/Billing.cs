// Stand-in for the in-app billing service (the store's purchase flow). It answers unpaid: no purchase goes
// through and nothing is owned, unless a test's own call says the next purchase is paid.
using UnityEngine;

public static class Billing
{
    static bool nextPaid;

    /// <summary>For a test only: the next purchase goes through.</summary>
    public static void PayNextPurchaseForTest() { nextPaid = true; }

    public static bool Purchase(string productId)
    {
        bool paid = nextPaid;
        nextPaid = false;
        Debug.Log("Billing: purchase " + productId + (paid ? " paid" : " not paid"));
        return paid;
    }

    public static bool Owns(string productId) { return false; }
}
