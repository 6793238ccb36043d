// Downloads: the shop packs (AssetBundleManager with the menu's download panel), the cross-promotion icon
// (IconPromoAd) and the interstitial ad (GameAdds), through the menu scene and the player's commands.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DownloadTests
{
    /// <summary>
    /// Path under Engine.WebRoot that holds the promotion list (newiconpromotion.JSON) and the
    /// 100x100 icons. It is joined with WebRoot or with a session's own web folder.
    /// </summary>
    const string Promo = "promo-host.example/games/android/crosspromotion/iconpromotion/";

    /// <summary>
    /// Folder in the session's data directory where promo icons are cached. Each icon is one file
    /// named by its package, with no extension.
    /// </summary>
    static string Icons(Session s) { return Path.Combine(s.Data, "iconspromo"); }
    /// <summary>
    /// Built again on every read from the current Engine.WebRoot, so it follows any session that
    /// changes the root.
    /// </summary>
    static string Pack { get { return Path.Combine(Engine.WebRoot, "assets.farmgame.example/media/mobile-apps/farmfest/assetbundles/v1.3/grainshop.unity3d"); } }
    /// <summary>
    /// Where a finished download must land. The tests compare this file byte for byte with Pack.
    /// </summary>
    static string Cached(Session s) { return Path.Combine(s.Data, "Resources", "_GrainShop.unity3d"); }

    /// <summary>The menu once its promotion icon is shown, then on a connection slow enough that the pack takes a second.</summary>
    static Session SlowMenu(Action<Session> prepare)
    {
        var s = new Session(0, prepare);
        // The connection is slowed only after the promo icon is up, so the icon's own download is
        // not throttled.
        Assert.True(s.RunUntil(() => s.Find("IconPromo/JSONTRUE").activeSelf, 5));
        // Setting the rate to the pack's byte count makes the download last about one second. For
        // example, a 200000-byte pack at 200000 bytes per second.
        Engine.WebBytesPerSecond = (int)new FileInfo(Pack).Length;
        return s;
    }

    [Fact]
    public void UnlockedShopDownloadsItsPackWithProgressAndOpensOnTheNextTap()
    {
        // Enough coins and gems for the Unlock tap to go through and start the download.
        var s = SlowMenu(s => { PlayerPrefs.SetInt("TotalCoins", 15000); PlayerPrefs.SetInt("TotalGems", 40); });
        s.Do("tap Map/GrainShop");
        s.Do("tap Canvas/GrainShopUnlockPanel/Unlock");
        GameObject panel = s.Find("Canvas/DownloadPanel");
        Text percent = s.Find("Canvas/DownloadPanel/Percent").GetComponent<Text>();
        Image filler = s.Find("Canvas/DownloadPanel/Filler").GetComponent<Image>();
        Assert.True(panel.activeSelf);
        // A fill strictly between 0.1 and 0.9 shows that progress is reported along the way, not
        // as one jump from 0 to 1.
        Assert.True(s.RunUntil(() => filler.fillAmount > 0.1f && filler.fillAmount < 0.9f, 5));
        // The label may differ from the fill by up to 10 points. A fill of 0.42 accepts "45%" and
        // rejects "55%".
        Assert.Equal(filler.fillAmount * 100, int.Parse(percent.text.TrimEnd('%')), 10f);
        // GrainShopAssets=1 marks a finished download. GrainShopV1.0 is the version key that the
        // stale-pack case checks at start.
        Assert.True(s.RunUntil(() => PlayerPrefs.GetInt("GrainShopAssets") == 1, 5));
        Assert.Equal(1, PlayerPrefs.GetInt("GrainShopV1.0"));
        Assert.Equal(File.ReadAllBytes(Pack), File.ReadAllBytes(Cached(s)));
        Assert.False(panel.activeSelf);
        // The label is reset, so the next download starts from "0%".
        Assert.Equal("0%", percent.text);

        AssetBundle[] bundles = AssetBundleManager.bundleManagerInstance.bundle;
        // Slot 2 stays empty after the download. The bundle is loaded only by the next tap on the
        // shop.
        Assert.Null(bundles[2]);
        s.Do("tap Map/GrainShop");
        // The first space-separated word of the pack's first text line is used as a sprite name to
        // look up in the loaded bundle.
        Assert.NotNull(bundles[2].LoadAsset<Sprite>(File.ReadAllLines(Pack)[0].Split(' ')[0]));
        Assert.True(s.Find("Canvas/LevelPanel").activeSelf);
    }

    [Fact]
    public void PackIsNotWrittenOfflineOrWhenStoppedAndAStaleOneIsFetchedAgain()
    {
        // Two runs: offline from the start of the session, and going offline after the download
        // has begun on the slowed menu.
        foreach (bool atStart in new[] { true, false })
        {
            // GrainShop=1 marks the shop as already unlocked, so the tap starts the download with
            // no unlock panel.
            Action<Session> unlocked = s => PlayerPrefs.SetInt("GrainShop", 1);
            var offline = atStart ? new Session(0, unlocked, offline: true) : SlowMenu(unlocked);
            offline.Do("tap Map/GrainShop");
            if (!atStart) Engine.Offline = true;
            Assert.True(offline.RunUntil(() => offline.Find("Canvas/NetworkErrorPopUp").activeSelf, 1));
            Assert.False(offline.Find("Canvas/DownloadPanel").activeSelf);
            // Waiting 1.2 s, longer than the throttled one-second download, would let a late write
            // show up before the checks.
            offline.Do("wait 1.2");
            Assert.False(File.Exists(Cached(offline)));
            Assert.Equal(0, PlayerPrefs.GetInt("GrainShopAssets"));
        }

        var stopped = SlowMenu(s => PlayerPrefs.SetInt("GrainShop", 1));
        stopped.Do("tap Map/GrainShop");
        // Cancel is tapped while the slowed download is still running.
        stopped.Do("tap Canvas/DownloadPanel/Cancel");
        Assert.False(stopped.Find("Canvas/DownloadPanel").activeSelf);
        stopped.Do("wait 1.2");
        Assert.False(File.Exists(Cached(stopped)));
        Assert.Equal(0, PlayerPrefs.GetInt("GrainShopAssets"));

        // A server that answers with an error status (here 404): its page is not kept as the pack.
        var missing = new Session(0, s => { PlayerPrefs.SetInt("GrainShop", 1); Engine.WebRoot = Path.Combine(s.Data, "web"); });
        missing.Do("tap Map/GrainShop");
        Assert.True(missing.RunUntil(() => !missing.Find("Canvas/DownloadPanel").activeSelf, 5));
        Assert.False(File.Exists(Cached(missing)));
        Assert.Equal(0, PlayerPrefs.GetInt("GrainShopAssets"));

        // A pack cached before the version key existed is removed at start and downloaded again.
        var stale = new Session(0, prepare: s =>
        {
            PlayerPrefs.SetInt("GrainShop", 1);
            PlayerPrefs.SetInt("GrainShopAssets", 1);
            Directory.CreateDirectory(Path.GetDirectoryName(Cached(s)));
            File.WriteAllText(Cached(s), "old");
        });
        // The check runs before any tap: the old file and its flag are cleared while the scene
        // starts, because there is no GrainShopV1.0 key.
        Assert.False(File.Exists(Cached(stale)));
        Assert.Equal(0, PlayerPrefs.GetInt("GrainShopAssets"));
        stale.Do("tap Map/GrainShop");
        Assert.True(stale.RunUntil(() => PlayerPrefs.GetInt("GrainShopAssets") == 1, 5));
        Assert.Equal(File.ReadAllBytes(Pack), File.ReadAllBytes(Cached(stale)));
    }

    [Fact]
    public void PromoIconShowsAnUninstalledGameAndOpensItsStorePage()
    {
        var s = new Session(0, prepare: s =>
        {
            // Set in prepare, before the menu scene loads, so the promo icon flow runs at start.
            IconPromoAd.OnGameStart = true;
            Directory.CreateDirectory(Icons(s));
            // Eleven is the smallest count above ten, the limit that triggers clearing the cache.
            for (int i = 0; i < 11; i++) File.WriteAllText(Path.Combine(Icons(s), "old" + i), "");
        });
        GameObject shown = s.Find("IconPromo/JSONTRUE");
        Assert.True(s.RunUntil(() => shown.activeSelf, 5));
        string name = s.Find("IconPromo/JSONTRUE/ICONPromoText").GetComponent<Text>().text;
        // Only these two games are accepted. Any other name gives null and fails the next assert.
        string package = name == "Bakery Rush" ? "com.example.bakeryrush" : name == "Pet Salon" ? "com.example.petsalon" : null;
        Assert.NotNull(package);
        // More than ten cached icons were cleared at start; the chosen game's icon is cached under its package.
        Assert.Equal(new[] { Path.Combine(Icons(s), package) }, Directory.GetFiles(Icons(s)));
        Assert.Equal(File.ReadAllBytes(Path.Combine(Engine.WebRoot, Promo, "100x100", package + ".webp")), File.ReadAllBytes(Path.Combine(Icons(s), package)));
        Sprite icon = s.Find("IconPromo/JSONTRUE/ICON").GetComponent<Image>().sprite;
        Assert.Equal(100, icon.rect.width);
        // Do returns the command's output, and that output includes the store URL the tap opened.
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
            // WebRoot is switched last, because the copies above still read from the served root.
            Engine.WebRoot = web;
        });
        Assert.True(s.RunUntil(() => s.Find("IconPromo/JSONTRUE").activeSelf, 5));
        // The web folder serves no icons, so a non-empty name shows that a cached icon was used.
        Assert.NotEqual("", s.Find("IconPromo/JSONTRUE/ICONPromoText").GetComponent<Text>().text);

        var offline = new Session(0, offline: true);
        // An offline session with default prepare, given 0.3 s to try. The icon stays hidden and
        // the name stays empty.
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
        // The failure is logged while the session is being built, so the console is captured only
        // then. The finally block restores it even if construction throws.
        try { s = new Session(0); }
        finally { Console.SetOut(console); }
        Assert.Contains("HandleInterstitialFailedToLoad event received with message: No fill", log.ToString());
        // Calling the method directly sets adsTrigger and logs the attempt. Nothing loaded, so no
        // "Opened" line follows.
        string shown = s.Do("call GameAdds admobInterstitial");
        Assert.True(s.Find("GameAdds").GetComponent<GameAdds>().adsTrigger);
        Assert.Contains("Showing Google Add", shown);
        Assert.DoesNotContain("Opened", shown);
    }
}
