/*
 * Shows a cross-promotion icon for one game, taken from a remote JSON list, that is not installed
 * on the Android device. OnEnable starts DownloadJSONAsset when the network is reachable, and it
 * fills the parallel gameNames and packageNames arrays. DownloadAndShowIcon then picks a random
 * uninstalled package and either decodes its cached WebP icon or downloads, caches and decodes it.
 * A successful decode sets the ICON sprite and the caption, enables the button and activates
 * JSONTRUE, after which OpenGame opens the store page for currentAppOnPromo.
 */
using System.Collections;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class IconPromoAd : MonoBehaviour
{
	/// <summary>
	/// Index into gameNames of the promoted game. It is set before the icon is shown because the
	/// decode step reads it to choose the caption.
	/// </summary>
	private int indexposition;
    /// <summary>
    /// Static, so the cache cleanup in Awake runs once per app run rather than once for each
    /// instance.
    /// </summary>
    public static bool OnGameStart = true;
    /// <summary>
    /// Only the first instance to be enabled is stored, and later ones never replace it.
    /// </summary>
    public static IconPromoAd instance;
 
    /// <summary>
    /// The JSON path and the icon path are appended straight onto this base, so it must end in a
    /// slash.
    /// </summary>
    public static string domainName = "http://promo-host.example/";
    #region UIeelemnts
    [HideInInspector]
    public Button ICONPromoButton;
    [HideInInspector]
    public Image ICON;
    [HideInInspector]
    public Text ICONPromoText;
    #endregion

    UnityWebRequest www;
    JsonData data;
    string[] packageNames;
    string[] gameNames;
    int entryCount;
    string currentAppOnPromo;
    Sprite sprite;
    /// <summary>
    /// Kept inactive until an icon has decoded successfully.
    /// </summary>
    public GameObject JSONTRUE;
    private void Awake()
    {
        iconsDirPath = Application.persistentDataPath + "/iconspromo/";
        if (OnGameStart)
        {
            // Caps the icon cache: 11 cached files wipe the folder and it is recreated empty,
            // while 10 files are kept.
            if (System.IO.Directory.Exists(iconsDirPath) && System.IO.Directory.GetFiles(iconsDirPath).Length > 10)
            {

                System.IO.Directory.Delete(iconsDirPath, true);
            }

            if (!System.IO.Directory.Exists(iconsDirPath))
            {

                System.IO.Directory.CreateDirectory(iconsDirPath);
            }
            OnGameStart = false;
        }

      
    }


    void OnEnable()
    {

        if (instance == null)
        {
            instance = this;
        }

        if (InternetStatus())
        {
            // Cleared, and the button is disabled, until a new icon has loaded.
            currentAppOnPromo = string.Empty;
            ICONPromoButton.interactable = false;
            JSONTRUE.SetActive(false);
            StartCoroutine(DownloadJSONAsset());
        }
        else
        {
            // With no network nothing is fetched, and the promo stays hidden.
            JSONTRUE.SetActive(false);
        }



    }

    public static bool InternetStatus()
    {

        // Only reachability is checked, so a request can still fail later; the downloads check for
        // errors themselves.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }
        else
        {
            return true;
        }

    }

    public void OpenGame()
    {
        if (currentAppOnPromo != null)
        {
            Application.OpenURL("market://details?id=" + currentAppOnPromo);
        }

    }

    IEnumerator DownloadJSONAsset()
    {
        string URL = null;
        // The ?t= timestamp makes each request URL different, so a cached copy of the list is not
        // served.
        URL = domainName + "games/android/crosspromotion/iconpromotion/newiconpromotion.JSON" + getUTCTime();
        using (UnityWebRequest www = UnityWebRequest.Get(URL))
        {
            yield return www.Send();
            // On a transport error or an HTTP status of 400 or above nothing is shown and JSONTRUE
            // stays inactive.
            if (www.isError || www.responseCode >= 400)
            {

            }
            else
            {
                byte[] result = www.downloadHandler.data;
                string jsonString = www.downloadHandler.text;
if (jsonString.ToString() != null) {
                    data = JsonMapper.ToObject(jsonString.ToString());
                // The JSON must have a "PackagesURL" array whose entries carry "gamename" and
                // "packagename"; the two arrays are filled index by index.
                entryCount = data["PackagesURL"].Count;
                gameNames = new string[entryCount];
                packageNames = new string[entryCount];

                for (int i = 0; i < entryCount; i++)
                {
                    gameNames[i] = data["PackagesURL"][i]["gamename"].ToString();
                    // Only the last path segment is kept, and it serves as the cache file name,
                    // the icon URL part and the store id.
                    packageNames[i] = System.IO.Path.GetFileName(data["PackagesURL"][i]["packagename"].ToString());

                }
                DownloadAndShowIcon();
            }
        }
    }
    }
    /// <summary>
    /// Returns "?t=" plus whole seconds since the Unix epoch in UTC, so 100 seconds after the epoch
    /// gives "?t=100".
    /// </summary>
    string getUTCTime()
    {



        int currentEpochTime = (int)(System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1))).TotalSeconds;
        return "?t=" + currentEpochTime;
    }


 
    private string iconsDirPath;
    private string imagePath;
    private string[] iconDownloadedPackageNames;
    public string GetImagePath(string imgName)
    {
        string imagepath = null;

        // iconsDirPath already ends in '/'. The method returns null when the icon is not cached,
        // and ShowWebPIcon then logs "File not found".
        imagepath = iconsDirPath + imgName;
        if (System.IO.File.Exists(imagepath))
        {
            return imagepath;

        }
        return null;
    }

    public void ShowIconAtIndex(int index)
    {
        ShowWebPIcon(GetImagePath(packageNames[index]));
    }


    void ShowWebPIcon(string ImagefilePath)
    {
        if (ImagefilePath != null)
        {
            try
            {
                byte[] textureData = System.IO.File.ReadAllBytes(ImagefilePath);

                //Allows you to decode WebP texture from byte array.
                WebP.Error error;
                Texture2D Texture = WebP.Texture2DExt.CreateTexture2DFromWebP(
                    textureData,
                    lMipmaps: false,
                    lLinear: true,
                    lError: out error);
                // Point filtering keeps the decoded pixels unsmoothed when the icon is scaled.
                Texture.filterMode = FilterMode.Point;
                if (error == WebP.Error.Success)
                {
                    //Texture = output image.
                    ICON.sprite = Sprite.Create(Texture, new Rect(0, 0, Texture.width, Texture.height), new Vector2(0.0f, 0.0f));
                    ICONPromoButton.interactable = true;
                    // The caption comes from indexposition, so DownloadAndShowIcon must set it
                    // before this runs.
                    ICONPromoText.text = gameNames[indexposition];
                    JSONTRUE.SetActive(true);
                    // Webp was loaded in sprite
                }
                else
                {
                    Debug.LogError("Webp Load Error : " + error);
                }
            }
            catch (System.Exception e)
            {
                Debug.LogError("Exception Error : " + e.Message);
            }
        }
        else
        {
            Debug.LogError("File not found error ");
        }
    }

 



    public void DownloadAndShowIcon()
    {
        for (int i = 0; i < packageNames.Length; i++)
        {

            // Draws are made with replacement, so with 3 packages a package may be tried twice
            // while another is never tried, and if every draw is installed nothing is shown.
            int randomVal = Random.Range(0, packageNames.Length);
            var currPackageName = packageNames[randomVal];
            bool isPackageInstalled = checkPackageAppIsPresent(currPackageName);

            if (!isPackageInstalled)
            {

                // Setting i to the length makes this the last iteration, so the first uninstalled
                // pick is the one used.
                i = packageNames.Length;
                try
                {
                    indexposition = randomVal;
                    currentAppOnPromo = packageNames[randomVal];
					// Cached icons are stored under the bare package name, with no .webp
					// extension.
					if (!System.IO.File.Exists(iconsDirPath + packageNames[randomVal]))
					{
						Download(domainName + "games/android/crosspromotion/iconpromotion/100x100/" + packageNames[randomVal] +".webp"+ getUTCTime(), randomVal);
					}
					else
					{

					ShowIconAtIndex(randomVal);
					}

                   
                }
                catch (System.Net.Sockets.SocketException e)
                {
                    print(string.Empty + e);
                    break;
                }
                catch (System.Exception e)
                {
                    print(string.Empty + e);
                    break;
                }

            }

        }
    }

  
	/// <summary>
	/// Runs synchronously: it polls isDone in a loop and abandons the request if reachability drops
	/// to NotReachable.
	/// </summary>
	public void Download(string url, int index)
    {
		WWW www=new WWW(url);
        while (!www.isDone)
        {
			if(!InternetStatus()){
				www.Dispose();
				www = null;
				break;
			}
        }

		// Only a completed, error-free, non-empty response is cached and shown.
		if (www != null && www.error == null && www.isDone && www.bytes.Length > 0) 
		{
			 imagePath = iconsDirPath + packageNames[index];
			try{
				// If writing the cache file fails, the failure is only logged, and decoding still
				// goes ahead from the bytes in memory.
				System.IO.File.WriteAllBytes(imagePath, www.bytes);
			}

			catch(System.IO.IOException e)
			{
				Debug.Log("JSON File IO Error: "+e.Message);
			}

			try {
				
				//Allows you to decode WebP texture from byte array.
				WebP.Error error;
				Texture2D Texture = WebP.Texture2DExt.CreateTexture2DFromWebP (
					                   www.bytes,
					                   lMipmaps: false,
					                   lLinear: true,
					                   lError: out error);
				Texture.filterMode = FilterMode.Point;
				if (error == WebP.Error.Success) {
					//Texture = output image.
					ICON.sprite  = Sprite.Create(Texture,new Rect(0, 0, Texture.width, Texture.height),new Vector2(0.0f,0.0f));
					ICONPromoButton.interactable = true;
					ICONPromoText.text = gameNames[indexposition];
					JSONTRUE.SetActive (true);
					// Webp was loaded in sprite
				} else {
					Debug.LogError ("Webp Load Error : " + error);
				}
			} catch (System.Exception e) {
				Debug.LogError ("Exception Error : " + e.Message);
			}


		}
		if (www != null) www.Dispose();

    }

    private bool checkPackageAppIsPresent(string package)
    {
        // Asks Android's PackageManager, through JNI, for every installed package and compares
        // each packageName with the requested one.
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject pm = currentActivity.Call<AndroidJavaObject>("getPackageManager");

        AndroidJavaObject installedPackages = pm.Call<AndroidJavaObject>("getInstalledPackages", 0);

        int size = installedPackages.Call<int>("size");

        for (int i = 0; i < size; ++i)
        {
            AndroidJavaObject jo = installedPackages.Call<AndroidJavaObject>("get", i);
            string name = jo.Get<string>("packageName");
            // Each package entry is disposed as soon as its name has been read.
            jo.Dispose();
            if (name.CompareTo(package) == 0)
            {
                return true;
            }
        }


        return false;
    }
}
