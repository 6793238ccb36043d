/*
 * Keeps one persistent manager that loads the packaged veg shop bundle and downloads the flower,
 * grain and fruit shop bundles to device storage on demand. DownloadAsset decides per shop whether
 * to load the saved file or fetch it. GetAssetBundle streams the file, drives the progress UI and
 * records success in a PlayerPrefs flag per shop. LoadShop and LoadingAssetBundle check that flag
 * before reading the saved file into the bundle array slot for that shop. The shared request in
 * www is also reached by stopDownload and downloadInterrupt, which cancel it when the app pauses.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class AssetBundleManager : MonoBehaviour {
    /// <summary>
    /// Singleton reference set by the first Awake; other scripts read the loaded bundles through
    /// it.
    /// </summary>
    public static AssetBundleManager bundleManagerInstance;
    /// <summary>
    /// Loaded once in Awake from the package; reused for slot 0 and by both sprite loader scripts.
    /// </summary>
    public AssetBundle vegBundle;
    private string flowerPath;
    private string grainPath;
    private string flowerURL = "https://assets.farmgame.example//media/mobile-apps/farmfest/assetbundles/v1.3/flowershop.unity3d";
    private string fruitPath;
    private string fruitURL = "https://assets.farmgame.example//media/mobile-apps/farmfest/assetbundles/v1.3/fruitshop.unity3d";
    private string grainURL = "https://assets.farmgame.example//media/mobile-apps/farmfest/assetbundles/v1.3/grainshop.unity3d";
    /// <summary>
    /// Shared between GetAssetBundle and the cancel methods; it is set to null after disposal so
    /// later null checks skip it.
    /// </summary>
    private UnityWebRequest www;
    /// <summary>
    /// Indexed by shop number 0 to 3; an index at or beyond its length makes LoadingAssetBundle
    /// load nothing.
    /// </summary>
    public AssetBundle[] bundle;
    private Coroutine download;
    private byte[] by;
    /// <summary>
    /// Holds only the most recently started download, which is the one stopDownload stops.
    /// </summary>
    Coroutine currentDownload;
    void Awake()
    {
        // A second manager destroys its own object and returns before loading the veg bundle or
        // touching any files.
        if(bundleManagerInstance == null) { bundleManagerInstance = this;  DontDestroyOnLoad(this); }
        else { DestroyObject(this.gameObject); return; }
        vegBundle = AssetBundle.LoadFromFile(GetBundlePathForLoadFromFile("vegshop.unity3d"));
        // Downloaded files live under persistentDataPath/Resources, which GetAssetBundle creates
        // if it is missing.
        flowerPath = Application.persistentDataPath + "/Resources/_FlowerShop.unity3d";
        grainPath = Application.persistentDataPath + "/Resources/_GrainShop.unity3d";
        fruitPath = Application.persistentDataPath + "/Resources/_FruitShop.unity3d";
        // Passing null as the old key skips the old-key deletion.
        ReDownloadAssetBundle(flowerPath, null, "FlowerShopV1.0", "FlowerShopAssets");
        ReDownloadAssetBundle(grainPath, null, "GrainShopV1.0", "GrainShopAssets");
        ReDownloadAssetBundle(fruitPath, null, "FruitShopV1.0", "FruitShopAssets");
    }


    /// <summary>
    /// An existing file whose version key is still 0 (an unset key reads as 0) is deleted and its
    /// downloaded flag cleared, so DownloadAsset fetches it again. The version key then becomes 1,
    /// so later starts leave the file alone.
    /// </summary>
    private void ReDownloadAssetBundle(string path, string oldPlayerPrefVersion, string playerPrefVersion, string playerPrefsName)
    {
        if (File.Exists(path) && PlayerPrefs.GetInt(playerPrefVersion) == 0)
        {
            File.Delete(path);
            PlayerPrefs.SetInt(playerPrefVersion, 1);
            PlayerPrefs.SetInt(playerPrefsName, 0);
            if (oldPlayerPrefVersion != null && PlayerPrefs.HasKey(oldPlayerPrefVersion))
            {
                PlayerPrefs.DeleteKey(oldPlayerPrefVersion);
            }
        }

    }

    /// <summary>
    /// Maps shop 0 to the packaged veg bundle and shops 1 to 3 to their downloaded files; any other
    /// number starts nothing.
    /// </summary>
    public void LoadShop(int shopnum)
    {
        switch (shopnum)
        {
            case 0:
                StartCoroutine(LoadingAssetBundle(0, "vegshop.unity3d", 0, null, null));
                break;
            case 1:
                StartCoroutine(LoadingAssetBundle(1, "flowershop.unity3d", 1, flowerPath, "FlowerShopAssets"));
                break;
            case 2:
                StartCoroutine(LoadingAssetBundle(2, "grainshop.unity3d", 1, grainPath, "GrainShopAssets"));
                break;
            case 3:
                StartCoroutine(LoadingAssetBundle(3, "fruitshop.unity3d", 1, fruitPath, "FruitShopAssets"));
                break;
        }

    }

    /// <summary>
    /// Only the slot equal to index is touched, and a filled slot is kept, so opening a shop twice
    /// does not reload its bundle. For downloaded shops the file is read only when its flag is 1;
    /// otherwise the slot stays null. The panel is enabled either way.
    /// </summary>
    IEnumerator LoadingAssetBundle(int index,string bundleName,int serverStatus,string bundlePath,string playerPrefsName)
    { 
        for (int i = 0; i < bundle.Length; i++)
        {
            if (i == index)
            {
                if (bundle[i] == null)
                {
                    if (serverStatus == 0)
                    {
                        // Awake has already loaded the veg pack, and a pack cannot be loaded twice.
                        bundle[i] = vegBundle != null ? vegBundle : AssetBundle.LoadFromFile(GetBundlePathForLoadFromFile(bundleName));
                    }
                    else
                    {
                        if(PlayerPrefs.GetInt(playerPrefsName) == 1)
                        {
                            print("Loading the Bundle");
                            bundle[i] = AssetBundle.LoadFromFile(bundlePath);
                        }
                    }
                }
            }
        }

        PanelAnimation.instace.doEnable();
        // A single yield, so the coroutine ends on the next frame.
        yield return 0;
    }

    /// <summary>
    /// Appends "!assets/" to Application.dataPath and combines the result with a name such as
    /// "vegshop.unity3d", giving a path into the packaged assets for AssetBundle.LoadFromFile.
    /// </summary>
    public static string GetBundlePathForLoadFromFile(string relativePath)
    {
        return Path.Combine(Application.dataPath + "!assets/", relativePath);
    }

    /// <summary>
    /// For shops 1 to 3, flag 1 with the file present loads the shop. Flag 1 with the file missing
    /// resets the flag to 0 and then downloads, because GetAssetBundle only downloads when the flag
    /// is 0. Flag 0 downloads. A finished download does not load the shop by itself.
    /// </summary>
    public void DownloadAsset(int shopNo)
    {
        switch (shopNo)
        {
            case 0:
                LoadShop(shopNo);
                break;
            case 1:
                if (PlayerPrefs.GetInt("FlowerShopAssets") == 1)
                {
                    if (!File.Exists(flowerPath))
                    {
                        PlayerPrefs.SetInt("FlowerShopAssets", 0);
                        StartCoroutine(DownloadAssetBundle("FlowerShopAssets", shopNo, flowerPath, flowerURL, "FlowerShopV1.0"));
                    }
                    else
                    {
                        LoadShop(shopNo);
                    }

                }
                else
                {
                    // With flag 0 and the file already present, nothing happens.
                    if (!File.Exists(flowerPath))
                    {
                        StartCoroutine(DownloadAssetBundle("FlowerShopAssets", shopNo, flowerPath, flowerURL, "FlowerShopV1.0"));
                    }
                }

                break;
            case 2:

                if (PlayerPrefs.GetInt("GrainShopAssets") == 1)
                {
                    if (!File.Exists(grainPath))
                    {
                        PlayerPrefs.SetInt("GrainShopAssets", 0);
                        StartCoroutine(DownloadAssetBundle("GrainShopAssets", shopNo, grainPath, grainURL, "GrainShopV1.0"));
                    }
                    else
                    {
                        LoadShop(shopNo);
                    }
                }
                else
                {
                    if (!File.Exists(grainPath))
                    {
                        StartCoroutine(DownloadAssetBundle("GrainShopAssets", shopNo, grainPath, grainURL, "GrainShopV1.0"));
                    }
                }

                break;
            case 3:
                print("FruitShopDownload Assets");
                if (PlayerPrefs.GetInt("FruitShopAssets") == 1)
                {
                    if (!File.Exists(fruitPath))
                    {
                        PlayerPrefs.SetInt("FruitShopAssets", 0);                     
                        StartCoroutine(DownloadAssetBundle("FruitShopAssets", shopNo, fruitPath, fruitURL,"FruitShopV1.0"));
                    }
                    else
                    {
                        LoadShop(shopNo);
                    }
                }
                else
                {
                    // Unlike shops 1 and 2, flag 0 downloads here without checking for the file.
                    StartCoroutine(DownloadAssetBundle("FruitShopAssets",shopNo ,fruitPath, fruitURL, "FruitShopV1.0"));
                }
                break;
        }
    }

    /// <summary>
    /// Wraps GetAssetBundle so that its Coroutine handle is stored in currentDownload for
    /// stopDownload.
    /// </summary>
    IEnumerator DownloadAssetBundle(string assetID, int shopNo, string path, string URL,string assetVersion)
    {       
         currentDownload = StartCoroutine(GetAssetBundle(assetID, URL, path, shopNo, assetVersion));
        yield return 0;
    }
    /// <summary>
    /// Stops the tracked coroutine, disposes an unfinished request and hides the download panel; it
    /// does nothing if no download was ever started.
    /// </summary>
    public void stopDownload()
    {
        if (currentDownload != null)
        {
            print("Stopping Download");
            StopCoroutine(currentDownload);
            downloadInterrupt();
            PanelAnimation.instace.assaignDisablePanel(UiGamaManager.instance.downloadPanel);
            PanelAnimation.instace.doDisable();
           

        }
    }
    /// <summary>
    /// Acts only when the shop's flag is 0; otherwise it just disposes the placeholder request at
    /// the end.
    /// </summary>
    IEnumerator GetAssetBundle(string assetID, string URL, string path, int shopNo,string assetVersion)
    {
        float percent = 0f;
        // A placeholder request, so the offline branch below finds a non-null request to dispose.
        www = new UnityWebRequest();
        if (PlayerPrefs.GetInt(assetID) == 0)
        {
            PanelAnimation.instace.assaignEnablePanel(UiGamaManager.instance.downloadPanel);
            PanelAnimation.instace.doEnable();
            if (InternetStatus())
            {

                www.Dispose();
                www = UnityWebRequest.GetAssetBundle(URL);
                // A buffer handler keeps the raw bytes so they can be written to path below.
                www.downloadHandler = new DownloadHandlerBuffer();
                www.Send();
                while (!www.isDone)
                {
                    if (InternetStatus())
                    {
                        // For example, progress 0.456 gives Floor(45.6) = 45, shown as "45%".
                        percent = Mathf.Floor(www.downloadProgress * 100);
                        UiGamaManager.instance.downloadPercent.text = percent + "%";
                        UiGamaManager.instance.downloadFiller.fillAmount = www.downloadProgress;
                        yield return null;
                    }
                    else
                    {
                        // Losing the connection mid-download disposes the request and sets it to
                        // null so the saving step after the loop is skipped. It then swaps the
                        // download panel for the network error popup and leaves the loop.
                        if(www != null)
                        {
                            www.Dispose();
                            www = null;
                        }
                        PanelAnimation.instace.assaignEnablePanel(UiGamaManager.instance.networkErrorPopUp);
                        PanelAnimation.instace.assaignDisablePanel(UiGamaManager.instance.downloadPanel);
                        PanelAnimation.instace.doDisableEnable();
                        yield return null;
                        break;
                    }
                }
                if (www != null)
                {
                    if (www.isDone)
                    {
                        PanelAnimation.instace.assaignDisablePanel(UiGamaManager.instance.downloadPanel);
                        PanelAnimation.instace.doDisable();
                        UiGamaManager.instance.downloadPercent.text = "0%";
                        UiGamaManager.instance.downloadFiller.fillAmount = 0;
                    }
                    // On a network error or an HTTP error status nothing is written and the flag stays
                    // 0, so the next open retries.
                    if (www.isError || www.responseCode >= 400)
                    {
                        Debug.Log(www.error);
                    }
                    else
                    {
                        // WriteAllBytes does not create missing directories, so the folder is made
                        // first.
                        if (!Directory.Exists(Application.persistentDataPath + "/Resources/"))
                        {
                            Directory.CreateDirectory(Application.persistentDataPath + "/Resources/");
                        }

                        try
                        {
                            // The flags are set only after the write succeeds, so a failed write
                            // leaves the shop marked for download.
                            File.WriteAllBytes(path, www.downloadHandler.data);
                            PlayerPrefs.SetInt(assetID, 1);
                            if(assetVersion != null) { PlayerPrefs.SetInt(assetVersion, 1); }
                        }
                        catch (IOException e)
                        {
                            print("Exception"+e);
                            // Removes a partly written file so the File.Exists checks in
                            // DownloadAsset do not treat it as present.
                            File.Delete(path);
                            makeToast("Device memory is full, please freeup some space & try again!", 1);
                            PlayerPrefs.SetInt(assetID, 0);
                        }
                    }

                }
            }
            else
            {
                // Offline at the start: the placeholder request is disposed and the network error
                // popup replaces the download panel.
                if (www != null)
                {
                    www.Dispose();
                    www = null;
                    PanelAnimation.instace.assaignEnablePanel(UiGamaManager.instance.networkErrorPopUp);
                    PanelAnimation.instace.assaignDisablePanel(UiGamaManager.instance.downloadPanel);
                    PanelAnimation.instace.doDisableEnable();

                }
            }

        }
        // Releases whatever request remains on every exit path, including the flag-not-0 case.
        if (www != null)
        {
            www.Dispose();
            www = null;
        }
    }
    /// <summary>
    /// Sending the app to the background cancels any running download and hides its panel.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            stopDownload();
        }
    }
    /// <summary>
    /// A finished request is left for GetAssetBundle to read and dispose.
    /// </summary>
    public void downloadInterrupt()
    {
        if (www != null)
        {
            if (!www.isDone)
            {
                www.Dispose();
                www = null;
            }

        }
    }

    /// <summary>
    /// Shows a toast through an Android Java plugin class, passing length to it unchanged; the
    /// using block releases the Java object.
    /// </summary>
    public void makeToast(string toast, int length)
    {
        using (AndroidJavaObject ajo = new AndroidJavaObject("com.nevzatarman.unityextras.UnityExtras"))
        {
            ajo.Call("makeToast", toast, length);
        }
    }
    /// <summary>
    /// Returns true for any reachability other than NotReachable, so it only reports that some
    /// network is available.
    /// </summary>
    public static bool InternetStatus()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
}
