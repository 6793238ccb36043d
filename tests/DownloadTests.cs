// Downloads: the shop packs (AssetBundleManager with the menu's download panel), the cross-promotion icon
// (IconPromoAd) and the interstitial ad (GameAdds), through the menu scene and the player's commands.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DownloadTests
{
    const string Promo = "promo-host.example/games/android/crosspromotion/iconpromotion/";

    static string Icons(Session s) { return Path.Combine(s.Data, "iconspromo"); }

    [Fact]
    public void PromoIconShowsAnUninstalledGameAndOpensItsStorePage()
    {
        var s = new Session(0, prepare: s =>
        {
            IconPromoAd.OnGameStart = true;
            Directory.CreateDirectory(Icons(s));
            for (int i = 0; i < 11; i++) File.WriteAllText(Path.Combine(Icons(s), "old" + i), "");
        });
        GameObject shown = s.Find("IconPromo/JSONTRUE");
        Assert.True(s.RunUntil(() => shown.activeSelf, 5));
        string name = s.Find("IconPromo/JSONTRUE/ICONPromoText").GetComponent<Text>().text;
        string package = name == "Bakery Rush" ? "com.example.bakeryrush" : name == "Pet Salon" ? "com.example.petsalon" : null;
        Assert.NotNull(package);
        // More than ten cached icons were cleared at start; the chosen game's icon is cached under its package.
        Assert.Equal(new[] { Path.Combine(Icons(s), package) }, Directory.GetFiles(Icons(s)));
        Assert.Equal(File.ReadAllBytes(Path.Combine(Engine.WebRoot, Promo, "100x100", package + ".webp")), File.ReadAllBytes(Path.Combine(Icons(s), package)));
        Sprite icon = s.Find("IconPromo/JSONTRUE/ICON").GetComponent<Image>().sprite;
        Assert.Equal(100, icon.rect.width);
        Assert.Contains("OpenURL market://details?id=" + package, s.Do("tap IconPromo/JSONTRUE/ICON"));
    }

    [Fact]
    public void PromoIconUsesTheCachedIconAndStaysHiddenOffline()
    {
        // A web stand-in serving the list but no icon: only the cached icons can show.
        var s = new Session(0, prepare: s =>
        {
            IconPromoAd.OnGameStart = true;
            string web = Path.Combine(s.Data, "web");
            Directory.CreateDirectory(Path.Combine(web, Promo));
            File.Copy(Path.Combine(Engine.WebRoot, Promo, "newiconpromotion.JSON"), Path.Combine(web, Promo, "newiconpromotion.JSON"));
            Directory.CreateDirectory(Icons(s));
            foreach (string package in new[] { "com.example.bakeryrush", "com.example.petsalon" })
                File.Copy(Path.Combine(Engine.WebRoot, Promo, "100x100", package + ".webp"), Path.Combine(Icons(s), package));
            Engine.WebRoot = web;
        });
        Assert.True(s.RunUntil(() => s.Find("IconPromo/JSONTRUE").activeSelf, 5));
        Assert.NotEqual("", s.Find("IconPromo/JSONTRUE/ICONPromoText").GetComponent<Text>().text);

        var offline = new Session(0, offline: true);
        offline.Do("wait 0.3");
        Assert.False(offline.Find("IconPromo/JSONTRUE").activeSelf);
        Assert.Equal("", offline.Find("IconPromo/JSONTRUE/ICONPromoText").GetComponent<Text>().text);
    }

    [Fact]
    public void InterstitialIsRequestedAtStartFailsToFillAndShowsNothing()
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        Session s;
        try { s = new Session(0); }
        finally { Console.SetOut(console); }
        Assert.Contains("HandleInterstitialFailedToLoad event received with message: No fill", log.ToString());
        string shown = s.Do("call GameAdds admobInterstitial");
        Assert.True(s.Find("GameAdds").GetComponent<GameAdds>().adsTrigger);
        Assert.Contains("Showing Google Add", shown);
        Assert.DoesNotContain("Opened", shown);
    }
}
