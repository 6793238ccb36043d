/*
 * Always loads spriteName from the veg bundle on Start, into the UI Image when isUi is set and
 * otherwise into the SpriteRenderer.
 */
using UnityEngine;
using UnityEngine.UI;


public class SpriteLoader : MonoBehaviour {
    public string spriteName;
    public bool isUi;
    int index;
    void Awake()
    {
        
    }
    void Start () {

        if (!isUi)
        {
            GetComponent<SpriteRenderer>().sprite = AssetBundleManager.bundleManagerInstance.vegBundle.LoadAsset<Sprite>(spriteName);
        }
        else
        {
            GetComponent<Image>().sprite = AssetBundleManager.bundleManagerInstance.vegBundle.LoadAsset<Sprite>(spriteName);
        }
       
    }
}
