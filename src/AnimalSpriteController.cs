using UnityEngine;

/// <summary>
/// The animal shop's sprites by name (the scene holds them; this shop loads no asset pack) and the
/// status of its bowls, cups and glasses.
/// </summary>
public class AnimalSpriteController : MonoBehaviour
{
    public int mangoBowlStatus, strawberryBowlStatus, bluberryBowlStatus, vanillaBowlStatus, chocolateBowlStatus;
    public int iceCupStatus, milkGlassStatus;
    public Sprite[] sprites;

    /// <summary>
    /// null for a name the scene does not hold.
    /// </summary>
    public Sprite returnSprite(string id)
    {
        for (int i = 0; i < sprites.Length; i++)
        {
            if (sprites[i].name == id)
            {
                return sprites[i];
            }
        }
        return null;
    }
}
