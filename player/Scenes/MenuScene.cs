// Build scene 0, the main menu: the shop map with its decorations.
using UnityEngine;
using UnityEngine.UI;

public static class MenuScene
{
    public static void Build()
    {
        global::Build.Add<Camera>("Main Camera", tag: "MainCamera");
        GameObject map = global::Build.Obj("Map");
        GameObject road = global::Build.Obj("Road", map, 0, -300);
        foreach (string car in new[] { "1", "2" })
        {
            CarMoving moving = global::Build.Add<CarMoving>(car, road, car == "1" ? -700 : 700);
            moving.startPositions = new[] { new Vector2(-700, 0), new Vector2(700, 0) };
        }
        CharacterAnimation farmer = global::Build.Add<CharacterAnimation>("Farmer", map, -400, -200);
        farmer.targetPosition = new Vector3(-250, -200, 0);

        // The cross-promotion icon (shown once its game and icon are fetched) and the interstitial ad.
        IconPromoAd promo = global::Build.Add<IconPromoAd>("IconPromo", null, 420, 260);
        promo.JSONTRUE = global::Build.Obj("JSONTRUE", promo.gameObject, 0, 0, false);
        promo.ICON = global::Build.Add<Image>("ICON", promo.JSONTRUE);
        promo.ICONPromoButton = promo.ICON.gameObject.AddComponent<Button>();
        promo.ICONPromoButton.onClick.AddListener(promo.OpenGame);
        promo.ICONPromoText = global::Build.Add<Text>("ICONPromoText", promo.JSONTRUE, 0, -60);
        global::Build.Add<GameAdds>("GameAdds");
    }
}
