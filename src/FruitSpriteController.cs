using UnityEngine;

/// <summary>
/// The fruit shop's sprites, from the fruit pack: fruit and plates by name, and the pieces of a fruit
/// being cut.
/// </summary>
public class FruitSpriteController : MonoBehaviour
{
    public static FruitSpriteController instance;
    public Sprite emptySprite;

    void Awake()
    {
        instance = this;
    }

    public Sprite returnSprite(string id)
    {
        return AssetBundleManager.bundleManagerInstance.bundle[3].LoadAsset<Sprite>(id);
    }

    /// <summary>
    /// The sheet "AppleCut" (MangoCut, BananaCut) holds one sprite per piece count left, so it needs
    /// as many sprites as the cutter takes taps.
    /// </summary>
    public Sprite returnCuttingPiece(string fruit, int piecesLeft)
    {
        return AssetBundleManager.bundleManagerInstance.bundle[3].LoadAssetWithSubAssets<Sprite>(fruit + "Cut")[piecesLeft];
    }
}
