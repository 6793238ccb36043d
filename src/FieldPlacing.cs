/*
 * Matches the scene's plot objects to rows loaded from the database, saves the unlocked plots when
 * the app quits or goes to the background, relays pause and resume to unlocked plots, and charges
 * gems to unlock a plot. Unlocked plots are those tagged "Field" and listed in totalActiveFields
 * by FarmingLand.unlockLand.
 */
using System.Collections.Generic;
using UnityEngine;

public class FieldPlacing : MonoBehaviour {

    public DatabaseManagement db;

    public GameObject gemsErrorPopUp;

    /// <summary>
    /// Matched to database rows by index; totalActiveFields below holds only unlocked plots.
    /// </summary>
    public List<GameObject> allFieldObjects = new List<GameObject>();
    public List<GameObject> totalActiveFields = new List<GameObject>();


    public int field_Unlock_Gems;


    /// <summary>
    /// Row i configures allFieldObjects[i], so the list needs at least as many entries as
    /// db.FieldNames.
    /// </summary>
    public void createFields()
    {
        if (db.FieldNames.Count > 0)
        {
            for (int i = 0; i < db.FieldNames.Count; i++)
            {
                initializeFieldVariables(allFieldObjects[i], db.FieldNames[i], i);
            }
        }
    }

    /// <summary>
    /// Only rows of kind "F" are applied. The values are set before the object is activated, so
    /// FarmingLand.Start, which reads them, sees the loaded row.
    /// </summary>
    public void initializeFieldVariables(GameObject cropField, string fieldName, int id)
    {
        switch (fieldName)
        {
            case "F":
                {
                    cropField.GetComponent<FarmingLand>().fieldId = db.FieldIds[id];
                    cropField.GetComponent<FarmingLand>().unlockId = db.FieldUnlock[id];
                    cropField.GetComponent<FarmingLand>().fieldState = db.FieldStatuss[id];
                    cropField.GetComponent<FarmingLand>().fieldHolding = db.FieldHoldings[id];
                    cropField.GetComponent<FarmingLand>().preparingTime = db.FieldTargetDate[id];
                    cropField.SetActive(true);
                    break;
                }
        }
    }

    void OnApplicationQuit()
    {
        saveDatatoDataBase();
        PlayerPrefs.SetInt("RHome", 0);
    }

    /// <summary>
    /// Acts only when the app goes to the background (status true) during play. It saves first,
    /// then switches to the second camera, moves to the shop and shows the pause pop-up.
    /// </summary>
    void OnApplicationPause(bool status)
    {
        if (status && !Gamemanager.instance.isGameOver && !Gamemanager.instance.isGamePaused)
        {
            print("Application is paused");
            PlayerPrefs.SetInt("RHome", 0);
            PlayerPrefs.SetInt("NAdds", 0);
            saveDatatoDataBase();
            Gamemanager.instance.mainCamera.SetActive(false);
            Gamemanager.instance.secondCamera.gameObject.SetActive(true);
            Gamemanager.instance.jumpToShop();
            Gamemanager.instance.pausePopUp.SetActive(true);
            Gamemanager.instance.pauseGameTime();
        }
    }


    public void pauseLandTime()
    {
        for (int i = 0; i < totalActiveFields.Count; i++)
        {
            totalActiveFields[i].gameObject.GetComponent<FarmingLand>().pauseLandTime();
        }
    }

    public void resumeLandTime()
    {
        for (int i = 0; i < totalActiveFields.Count; i++)
        {
            totalActiveFields[i].GetComponent<FarmingLand>().resumeLandTime();
        }
    }

    public void saveDatatoDataBase()
    {
        if (allFieldObjects.Count > 0)
        {
            for (int i = 0; i < allFieldObjects.Count; i++)
            {
                UpdateFields(allFieldObjects[i]);
            }
        }
    }

    /// <summary>
    /// Locked plots are still untagged and are skipped, so only unlocked plots are written.
    /// </summary>
    public void UpdateFields(GameObject field)
    {
        switch (field.tag)
        {
            case "Field":
                {
                    field.GetComponent<FarmingLand>().updateFields();
                    break;
                }
        }
    }

    /// <summary>
    /// Acts on the plot that OnMouseUp stored in Gamemanager.unlockField. The database row and the
    /// plot are unlocked before the gems are spent.
    /// </summary>
    public void unlockField()
    {
        if (checkGems())
        {
            GameObject field = Gamemanager.instance.unlockField;
            db.unlockField(field.GetComponent<FarmingLand>().fieldId);
            field.GetComponent<FarmingLand>().unlockLand();
            useGems();
        }
    }

    /// <summary>
    /// True when TotalGems in PlayerPrefs is at least field_Unlock_Gems, e.g. 50 gems against a
    /// cost of 50. With 40 gems the error pop-up is shown and false is returned.
    /// </summary>
    public bool checkGems()
    {
        bool isCorrect = false;
        if (PlayerPrefs.GetInt("TotalGems") >= field_Unlock_Gems)
        {
            isCorrect = true;
        }
        else
        {
            isCorrect = false;
            gemsErrorPopUp.SetActive(true);
            return isCorrect;
        }
        return isCorrect;
    }

    public void useGems()
    {
        db.useGems(field_Unlock_Gems);
    }
}
