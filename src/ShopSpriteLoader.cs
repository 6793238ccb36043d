/*
 * Sets this object's sprite on Start from the shop bundle that matches the active scene, reading
 * bundles held by the persistent AssetBundleManager.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ShopSpriteLoader : MonoBehaviour {
    public string spriteName;
    public bool isUi;
    private void Start()
    {
        Scene scene = SceneManager.GetActiveScene();
        // Scenes 0 and 1 use the veg bundle, 3 uses slot 3 (fruit), 4 uses slot 1 (flower) and 5
        // uses slot 2 (grain). Scene 2 and any other index set nothing, and the chosen slot must
        // already be filled by LoadShop.
        switch (scene.buildIndex)
        {
            case 0:
                setSprite(AssetBundleManager.bundleManagerInstance.vegBundle);
                break;
            case 1:
                setSprite(AssetBundleManager.bundleManagerInstance.vegBundle);
                break;
            case 2:
                break;
            case 3:
                setSprite(AssetBundleManager.bundleManagerInstance.bundle[3]);
                break;
            case 4:
                setSprite(AssetBundleManager.bundleManagerInstance.bundle[1]);
                break;
            case 5:
                setSprite(AssetBundleManager.bundleManagerInstance.bundle[2]);
                break;
        }
    }
    /// <summary>
    /// isUi picks a UI Image over a SpriteRenderer; the sprite is looked up by spriteName.
    /// </summary>
    public void setSprite(AssetBundle bundle)
    {
        if (!isUi)
        {
            GetComponent<SpriteRenderer>().sprite = bundle.LoadAsset<Sprite>(spriteName);
        }
        else
        {
            GetComponent<Image>().sprite = bundle.LoadAsset<Sprite>(spriteName);
        }

    }

}
