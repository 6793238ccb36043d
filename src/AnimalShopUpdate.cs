using UnityEngine;

/// <summary>
/// The animal shop's update panel in the menu; AnimalUiDatabase holds a reference to it.
/// </summary>
public class AnimalShopUpdate : MonoBehaviour {
}
