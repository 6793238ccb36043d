// Stand-in for the local notification service: it prints what it would cancel or schedule.
using UnityEngine;

public class Notification : MonoBehaviour
{
    public static Notification instance;
    void Awake() { instance = this; }
    public void cancelShopNofications() { Debug.Log("Notification: pending shop reminders cancelled"); }
    public void registerShopNotifications(string shopName) { Debug.Log("Notification: reminders scheduled for " + shopName); }
}
