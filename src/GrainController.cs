using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds per-plant save data in parallel lists, shows the plants of unlocked slots, and pauses,
/// resumes and saves their growing time.
/// </summary>
public class GrainController : MonoBehaviour
{
    public GrainShopDBMS db;
    /// <summary>
    /// grainName, grainId, grainStatus and targetDate are read by the same index i, so all four
    /// must have the same length and order.
    /// </summary>
    public List<string> grainName = new List<string>();
    public List<int> grainId = new List<int>();
    public List<int> grainStatus = new List<int>();
    public List<string> targetDate = new List<string>();

    public static GrainController instance;
    /// <summary>
    /// Every plant slot of the farm, each with its grain name, id and plant object.
    /// </summary>
    public List<GrainTreeUnlock> plantSlots = new List<GrainTreeUnlock>();
    public List<GameObject> totalPlants = new List<GameObject>();

    public bool isGrainPaused;
    public DateTime grainPausedDate;

	#region "I N I T "
	void Awake()
	{
		// Set in Awake so other scripts can reach this through instance from their Start.
		instance = this;
    }
    public void initializeGrains()
    {
        // One saved row per unlocked slot; an empty list shows no plants.
        for (int i = 0; i < grainName.Count; i++)
        {
            enableGrainPlant(grainName[i], grainId[i]);
        }
    }
	#endregion "I N I T "
    /// <summary>
    /// Shows the plant of the slot named name with this id and hides its lock. An unknown name or
    /// id matches no slot and is skipped.
    /// </summary>
    public void enableGrainPlant(string name, int id)
    {
        for (int i = 0; i < plantSlots.Count; i++)
        {
            if (plantSlots[i].plantName == name && plantSlots[i].plantId == id)
            {
                plantSlots[i].plant.SetActive(true);
                plantSlots[i].gameObject.SetActive(false);
                totalPlants.Add(plantSlots[i].plant);
            }
        }
    }
	#region "D A T A B A S E"
	void OnApplicationQuit()
	{
		saveDataBase();
	}
	/// <summary>
	/// Saves and shows the pause popup only when the app goes to the background while a game is
	/// running, so a pause that is already shown is not stacked.
	/// </summary>
	void OnApplicationPause(bool status)
	{
        print("Pause Status"+ status);
        if (status && !GrainShopGameManager.instance.isGamePaused && !GrainShopGameManager.instance.isGameOver)
        {
            saveDataBase();
            GrainShopGameManager.instance.mainCamera.gameObject.SetActive(false);
            GrainShopGameManager.instance.secondCamera.gameObject.SetActive(true);
            GrainShopGameManager.instance.jumpToShop();
            GrainShopGameManager.instance.pausePopUp.SetActive(true);
            GrainShopGameManager.instance.pauseGameTime();
        }
	}
    public void pauseGrainTime()
    {
        isGrainPaused = true;
        grainPausedDate = DateTime.Now;
    }
    /// <summary>
    /// Moves each growing plant's target date forward by the time spent paused, so plants do not
    /// grow during a pause. Status 0 means nothing grows and there is no date.
    /// </summary>
    public void resumeGrainTime()
    {
        if (!isGrainPaused)
        {
            return;
        }
        isGrainPaused = false;
        TimeSpan differenceTime = DateTime.Now - grainPausedDate;
        for (int i = 0; i < grainName.Count; i++)
        {
            if (grainStatus[i] > 0)
            {
                targetDate[i] = DateTime.ParseExact(targetDate[i], "F", null).AddSeconds(differenceTime.TotalSeconds).ToString("F");
            }
        }
    }
    public void saveDataBase()
    {
        for (int i = 0; i < grainName.Count; i++)
        {
            db.updateGrainInformation(grainName[i], grainId[i], grainStatus[i], targetDate[i]);
        }
    }
	#endregion "D A T A B A S E"
}
