using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the save data of the unlocked flower plants in parallel lists; it pauses, resumes and
/// saves their growing clocks.
/// </summary>
public class FlowerController : MonoBehaviour
{
    public FlowerShopDBMS db;
    /// <summary>
    /// flowerName, flowerId, flowerStatus and targetDate are read by the same index i, so all four
    /// must have the same length and order. A status of 0 means the plant is not growing and has
    /// no target date.
    /// </summary>
    public List<string> flowerName = new List<string>();
    public List<int> flowerId = new List<int>();
    public List<int> flowerStatus = new List<int>();
    public List<string> targetDate = new List<string>();

    public static FlowerController instance;
    public DateTime gamePausedDate;

	#region "I N I T "
	void Awake()
	{
		// Set in Awake so other scripts can reach this through instance from their Start.
		instance = this;
    }
	#endregion "I N I T "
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
        if (status && !FlowerShopGameManager.instance.isGamePaused && !FlowerShopGameManager.instance.isGameOver)
        {
            saveDataBase();
            FlowerShopGameManager.instance.mainCamera.gameObject.SetActive(false);
            FlowerShopGameManager.instance.secondCamera.gameObject.SetActive(true);
            FlowerShopGameManager.instance.jumpToShop();
            FlowerShopGameManager.instance.pausePopUp.SetActive(true);
            FlowerShopGameManager.instance.pauseGameTime();

        }
	}
    public void pauseFlowerTime()
    {
        if (!FlowerShopGameManager.instance.isGameOver)
        {
            gamePausedDate = FlowerShopGameManager.instance.gamePauseDate;
        }
    }
    /// <summary>
    /// Pause time is added to the target date of every growing plant, e.g. a flower 30 s from
    /// ready paused for 20 s is still 30 s from ready on resume.
    /// </summary>
    public void resumeFlowerTime()
    {
        if (!FlowerShopGameManager.instance.isGameOver)
        {
            TimeSpan elapsedTime = DateTime.Now - gamePausedDate;
            for (int i = 0; i < flowerName.Count; i++)
            {
                if (flowerStatus[i] > 0)
                {
                    targetDate[i] = DateTime.ParseExact(targetDate[i], "F", null).AddSeconds(elapsedTime.TotalSeconds).ToString("F");
                }
            }
        }
    }
    /// <summary>
    /// Writes every unlocked plant's status and target date back to the Flowers table.
    /// </summary>
    public void saveDataBase()
    {
        for (int i = 0; i < flowerName.Count; i++)
        {
            db.updateFlowerInformation(flowerName[i], flowerId[i], flowerStatus[i], targetDate[i]);
        }
    }
	#endregion "D A T A B A S E"
}
