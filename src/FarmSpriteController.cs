using UnityEngine;

/// <summary>
/// Hands out the vegetable shop's sprites by name from the veg pack, which the asset bundle
/// manager keeps loaded across scenes.
/// </summary>
public class FarmSpriteController : MonoBehaviour {

	public static FarmSpriteController instance;

	void Awake () {
		// Set in Awake, because DatabaseManagement.Start already asks for machine sprites.
		instance = this;
	}

	//sprite by its name in the pack, null when the pack has none of that name
	public Sprite returnSprite(string spriteName) {
		return AssetBundleManager.bundleManagerInstance.vegBundle.LoadAsset<Sprite> (spriteName);
	}
}
