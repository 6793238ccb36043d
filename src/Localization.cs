/*
 * Keeps the selected language in PlayerPrefs under "Language" (defaulting to "English") and shows
 * it by setting flagIcon and switching on a tick child under one entry of flags. applyAlanguage is
 * the single entry point: Start calls it with the saved value, and the SetLanguage button and
 * dropdown call it through the static instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;



public class Localization : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one the language components reach.
    /// </summary>
    public static Localization instance;
    /// <summary>
    /// Indexed in step with flags by the language switch. Indices run up to 15, so both collections
    /// need at least 16 entries in the same language order.
    /// </summary>
    public List<FlasgsSprite> falgSprite = new List<FlasgsSprite>();
    public Image[] flags;
    public Image flagIcon;

    static Dictionary<string, int> mf;

    // Use this for initialization
    void Awake ()
    {
        instance = this;
        // The default is written only on first launch, so a saved choice is never overwritten
        // here.
        if(!PlayerPrefs.HasKey("Language"))
        {
            PlayerPrefs.SetString("Language","English");
        }
    }

    void Start()
    {
        // Restores the saved flag selection when the scene starts.
        applyAlanguage(PlayerPrefs.GetString("Language"));
    }

       

    /// <summary>
    /// Saves lan immediately and then shows its flag. An unrecognised name is still saved, but it
    /// leaves every tick off and flagIcon unchanged.
    /// </summary>
    public void applyAlanguage(string lan)
    {
        // Every tick is cleared first, so at most one stays visible.
        resetAllFlags();

        PlayerPrefs.SetString("Language", lan);
        PlayerPrefs.Save();

        switch (lan)
        {
            case "Arabic":
                // Each case uses the same index for the icon and the tick, so "Arabic" maps to
                // entry 12 and "English" to entry 0.
                flagIcon.sprite = falgSprite[12].falgIcon;
                flags[12].transform.GetChild(0).gameObject.SetActive(true);
                break;
                

            case "Chinese":
                flagIcon.sprite = falgSprite[5].falgIcon;
                flags[5].transform.GetChild(0).gameObject.SetActive(true);
                break;
                

            case "Dutch":
                flagIcon.sprite = falgSprite[14].falgIcon;
                flags[14].transform.GetChild(0).gameObject.SetActive(true);
                break;
                

            case "English":
                flagIcon.sprite = falgSprite[0].falgIcon;
                flags[0].transform.GetChild(0).gameObject.SetActive(true);
                break;
                

            case "French":
                flagIcon.sprite = falgSprite[15].falgIcon;
                flags[15].transform.GetChild(0).gameObject.SetActive(true);
                break;
                

            case "German":
                flagIcon.sprite = falgSprite[7].falgIcon;
                flags[7].transform.GetChild(0).gameObject.SetActive(true);
                break;
                

            case "Hindi":
                flagIcon.sprite = falgSprite[13].falgIcon;
                flags[13].transform.GetChild(0).gameObject.SetActive(true);
                break;
                

            case "Indonesian":
                flagIcon.sprite = falgSprite[1].falgIcon;
                flags[1].transform.GetChild(0).gameObject.SetActive(true);
                break;
                

            case "Irish":
                flagIcon.sprite = falgSprite[10].falgIcon;
                flags[10].transform.GetChild(0).gameObject.SetActive(true);
                break;
                

            case "Italian":
                flagIcon.sprite = falgSprite[2].falgIcon;
                flags[2].transform.GetChild(0).gameObject.SetActive(true);
                break;
                

            case "Japanese":
                flagIcon.sprite = falgSprite[4].falgIcon;
                flags[4].transform.GetChild(0).gameObject.SetActive(true);
                break;
                

            case "Korean":
                flagIcon.sprite = falgSprite[6].falgIcon;
                flags[6].transform.GetChild(0).gameObject.SetActive(true);
                break;

            case "Lithuanian":
                flagIcon.sprite = falgSprite[8].falgIcon;
                flags[8].transform.GetChild(0).gameObject.SetActive(true);
                break;
                

            case "Portuguese":
                flagIcon.sprite = falgSprite[3].falgIcon;
                flags[3].transform.GetChild(0).gameObject.SetActive(true);
                break;
                

            case "Russian":
                flagIcon.sprite = falgSprite[11].falgIcon;
                flags[11].transform.GetChild(0).gameObject.SetActive(true);
                break;
                

            case "Spanish":
                flagIcon.sprite = falgSprite[9].falgIcon;
                flags[9].transform.GetChild(0).gameObject.SetActive(true);
                break;
                
        }
    }

    public void resetAllFlags()
    {
        for(int i=0;i<flags.Length;i++)
        {
            // Each flag's first child is its selection tick, so every flag must have at least one
            // child.
            flags[i].transform.GetChild(0).gameObject.SetActive(false);
        }
    }
}
/// <summary>
/// Holds the sprites for one language entry; applyAlanguage reads only falgIcon.
/// </summary>
[System.Serializable]
public class FlasgsSprite
{
    public Sprite flagTick;
    public Sprite falgIcon;

}
