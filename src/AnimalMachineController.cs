using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The milkshake, ice-cream and sewing machines and the fish cutter: each unlocked machine is shown
/// with the sprite of its upgrade status.
/// </summary>
public class AnimalMachineController : MonoBehaviour
{
    public AnimalSpriteController animalSprite;
    public GameObject milkShakeMachine, iceCreamMachine, sewingMachine, fishCutter;
    public int milkShakeMachineStatus, iceCreamMachineStatus, sewingMachineStatus;
    public int sewingTableStatus, fihsCuttingTableStatus;

    public void unlockMilkShakeMachine()
    {
        showMachine(milkShakeMachine, "MSM" + milkShakeMachineStatus);
    }

    public void unlockIceCreamMachine()
    {
        showMachine(iceCreamMachine, "ICM" + iceCreamMachineStatus);
    }

    public void unlockSewingMachine()
    {
        showMachine(sewingMachine, "SM" + sewingMachineStatus);
    }

    // The fish cutter has no upgrades.
    public void unlockFishcutter()
    {
        showMachine(fishCutter, "FC");
    }

    void showMachine(GameObject machine, string spriteId)
    {
        machine.GetComponent<Image>().sprite = animalSprite.returnSprite(spriteId);
        machine.SetActive(true);
    }
}
