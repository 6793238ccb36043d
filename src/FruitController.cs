/*
 * Restores saved fruit trees into the scene, assigns animals to seats in three pasture areas, and
 * pauses, resumes or saves every restored tree. A caller fills the four parallel record lists and
 * then calls initializeAnimals. Each record activates one tree from the per-fruit pools and
 * appends it to totalTrees, which the pause, resume and save loops walk later. Each seating area
 * keeps an occupancy array beside its position array. The static instance is set in Awake, so
 * other scripts can only reach it after this object has awoken.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FruitController : MonoBehaviour
{
    //Positon holders
    public FruitShopDBMS db;
    /// <summary>
    /// Entry i of fruitName, fruitId, fruitStatus and targetDate together describe one saved tree,
    /// so all four lists need the same length. fruitId indexes that fruit's tree pool, not these
    /// lists.
    /// </summary>
    public List<string> fruitName = new List<string>();
    public List<int> fruitId = new List<int>();
    public List<int> fruitStatus = new List<int>();
    public List<string> targetDate = new List<string>();

    public static FruitController instance;
    /// <summary>
    /// Each occupancy array must be at least as long as its positions array. A true entry marks a
    /// seat as taken and false marks it open: the searches take the first false entry and set it to
    /// true.
    /// </summary>
    public Vector3[] cowPasturePositions;
    public bool[] freeCowPasture;
    public Vector3[] henCoopPositions;
    public bool[] freehenCoop;
    public Vector3[] sheepPasturePositions;
    public bool[] freeSheepPasture;
    //UnLocker
    public GameObject henPastureText;
    public GameObject sheepPastureText;
    public GameObject fishPondText;
    //Animal place holder
    public GameObject[] henPastureObjects;
    public GameObject[] sheepPastureObjects;
    public GameObject[] fishPondObjects;

    /// <summary>
    /// These are pre-placed trees for each fruit, and enableFruitTrees activates the one at the
    /// record's id.
    /// </summary>
    public List<GameObject> totalAppleTrees = new List<GameObject>();
    public List<GameObject> totalMangoTrees = new List<GameObject>();
    public List<GameObject> totalGrapeTrees = new List<GameObject>();
    public List<GameObject> totalBananaTrees = new List<GameObject>();
    public List<GameObject> totalBerryTrees = new List<GameObject>();
    public List<GameObject> totalTrees = new List<GameObject>();

	#region "I N I T "
	void Awake()
	{
		instance = this;
    }
    public void initializeAnimals()
    {
        for (int i = 0; i < fruitName.Count; i++)
        {
            enableFruitTrees(fruitName[i], fruitId[i], i);
        }
    }
	#endregion "I N I T "
    /// <summary>
    /// A name must match a case exactly, including "Berrys"; any other name is skipped with no
    /// lock, tree or totalTrees entry. Record i = 2 named "Mango" with id 4 gives the fifth mango
    /// tree fruitStatus[2] and targetDate[2], shows it and appends it to totalTrees.
    /// </summary>
    public void enableFruitTrees(string name, int id, int i)
    {
        switch (name)
        {
            case "Apple":
                FruitLand.instance.enableLock(name);
                setIdOfTrees(totalAppleTrees[id].gameObject, name, id, fruitStatus[i],targetDate[i]);
                totalAppleTrees[id].SetActive(true);
                totalTrees.Add(totalAppleTrees[id]);
                break;
            case "Mango":
                FruitLand.instance.enableLock(name);
                setIdOfTrees(totalMangoTrees[id].gameObject, name, id, fruitStatus[i], targetDate[i]);
                totalMangoTrees[id].SetActive(true);
                totalTrees.Add(totalMangoTrees[id]);
                break;
            case "Grape":
                FruitLand.instance.enableLock(name);
                setIdOfTrees(totalGrapeTrees[id].gameObject, name, id, fruitStatus[i], targetDate[i]);
                totalGrapeTrees[id].SetActive(true);
                totalTrees.Add(totalGrapeTrees[id]);
                break;
            case "Banana":
                FruitLand.instance.enableLock(name);
                setIdOfTrees(totalBananaTrees[id].gameObject, name, id, fruitStatus[i], targetDate[i]);
                totalBananaTrees[id].SetActive(true);
                totalTrees.Add(totalBananaTrees[id]);
                break;
            case "Berrys":
                FruitLand.instance.enableLock(name);
                setIdOfTrees(totalBerryTrees[id].gameObject, name, id, fruitStatus[i], targetDate[i]);
                totalBerryTrees[id].SetActive(true);
                totalTrees.Add(totalBerryTrees[id]);
                break;
        }
    }
	#region Unlock and lock of land
	/// <summary>
	/// Every pasture object needs a SpriteRenderer; a white tint shows the sprite in its own
	/// colours.
	/// </summary>
	public void unlockPasture(GameObject[] pastureObjects, GameObject unlockText)
    {
        unlockText.SetActive(false);
        for (int i = 0; i < pastureObjects.Length; i++)
        {
            pastureObjects[i].GetComponent<SpriteRenderer>().color = Color.white;
        }
    }
    #endregion
    #region "A N I M A L"
    /// <summary>
    /// Frees the animal's seat before the search, so an animal with no other free seat keeps its
    /// own.
    /// </summary>
    public Vector3 getAnimalPostion(GameObject animal, int animalSeatId, string animalTag)
	{
		// With an unknown tag this zero vector is returned and no seat changes.
		Vector3 animalPosition = new Vector3();
		switch (animalTag)
		{
			case "Cow":
				freeCowPasture[animalSeatId] = false;
				animalPosition=getCowPosition(animal, animalSeatId);
				break;
			case "Hen":
				freehenCoop[animalSeatId] = false;
				animalPosition=getHenPostion(animal, animalSeatId);
				break;
			case "Sheep":
				freeSheepPasture[animalSeatId] = false;
				animalPosition = getSheepPosition(animal, animalSeatId);
				break;
		}
        return animalPosition;
    }
	/// <summary>
	/// The search runs from the seat after seatId to the end, then wraps to the start. With seats 0
	/// to 3, seatId 1 and only seat 3 open, the animal moves to seat 3. The chosen index goes to
	/// the animal's Fruit component and is marked taken. A zero vector comes back only when no seat
	/// is open.
	/// </summary>
	public Vector3 getCowPosition(GameObject animal,int seatId)
    {
        for (int i = seatId+1; i < freeCowPasture.Length; i++)
        {
            if (!freeCowPasture[i])
            {
                animal.GetComponent<Fruit>().seaId = i;
                freeCowPasture[i] = true;
                return cowPasturePositions[i];
            }
        }
        for (int i = 0; i < freeCowPasture.Length; i++)
        {
            if (!freeCowPasture[i])
            {
                animal.GetComponent<Fruit>().seaId = i;
                freeCowPasture[i] = true;
                return cowPasturePositions[i];
            }
        }
        return new Vector3();
    }
    /// <summary>
    /// This uses the same wrap-around search, but bounded by henCoopPositions, so freehenCoop must
    /// be at least that long.
    /// </summary>
    public Vector3 getHenPostion(GameObject animal, int seatId)
    {
        for (int i = seatId + 1; i < henCoopPositions.Length; i++)
        {
            if (!freehenCoop[i])
            {
                animal.GetComponent<Fruit>().seaId = i;
                freehenCoop[i] = true;
                return henCoopPositions[i];
            }
        }
        for (int i = 0; i < henCoopPositions.Length; i++)
        {
            if (!freehenCoop[i])
            {
                animal.GetComponent<Fruit>().seaId = i;
                freehenCoop[i] = true;
                return henCoopPositions[i];
            }
        }
        return new Vector3();
    }
    /// <summary>
    /// This is the same search for sheep, bounded by the positions array.
    /// </summary>
    public Vector3 getSheepPosition(GameObject animal, int seatId)
    {
        for (int i = seatId + 1; i < sheepPasturePositions.Length; i++)
        {
            if (!freeSheepPasture[i])
            {
                animal.GetComponent<Fruit>().seaId = i;
                freeSheepPasture[i] = true;
                return sheepPasturePositions[i];
            }
        }
        for (int i = 0; i < sheepPasturePositions.Length; i++)
        {
            if (!freeSheepPasture[i])
            {
                animal.GetComponent<Fruit>().seaId = i;
                freeSheepPasture[i] = true;
                return sheepPasturePositions[i];
            }
        }
        return new Vector3();
    }
    #endregion
    /// <summary>
    /// Status 0 leaves targetPrepareDate untouched. A positive status needs a date written with the
    /// "F" full date/time pattern in the current culture: ParseExact with a null provider uses that
    /// culture and throws FormatException on any other text.
    /// </summary>
    public void setIdOfTrees(GameObject fruitTree,string fruitName,int fruitId,int fruitStatus,string fruitTargetDate)
    {
        fruitTree.GetComponent<Fruit>().fruitName = fruitName;
        fruitTree.GetComponent<Fruit>().fruitId = fruitId;
        fruitTree.GetComponent<Fruit>().fruitStatus = fruitStatus;
        if (fruitStatus > 0)
        {
            fruitTree.GetComponent<Fruit>().targetPrepareDate = DateTime.ParseExact(fruitTargetDate, "F", null);
        }
    }
    public void showMoreGames()
    {
        MoreGames.instance.ShowMoreGames();
    }
	#region "D A T A B A S E"
	void OnApplicationQuit()
	{
		saveDataBase();
	}
	/// <summary>
	/// Unity passes true when the app goes to the background. Only then, and only if the game is
	/// neither paused nor over, are the trees saved, the second camera and shop shown, and game
	/// time paused. Returning to the foreground does nothing here.
	/// </summary>
	void OnApplicationPause(bool status)
	{
        print("Pause Status"+ status);
        if (status && !FruitShopGameManager.instance.isGamePaused && !FruitShopGameManager.instance.isGameOver)
        {
            saveDataBase();
            FruitShopGameManager.instance.mainCamera.gameObject.SetActive(false);
            FruitShopGameManager.instance.secondCamera.gameObject.SetActive(true);
            FruitShopGameManager.instance.jumpToShop();
            FruitShopGameManager.instance.pausePopUp.SetActive(true);
            FruitShopGameManager.instance.pauseGameTime();

        }
	}
    /// <summary>
    /// Every entry in totalTrees must carry a Fruit component, here and in resume and save.
    /// </summary>
    public void pauseFruitTime()
    {
        for (int i = 0; i < totalTrees.Count; i++)
        {
            totalTrees[i].gameObject.GetComponent<Fruit>().pauseAnimalTime();
        }
    }
    public void resumeFruitTime()
    {
        for (int i = 0; i < totalTrees.Count; i++)
        {
            totalTrees[i].GetComponent<Fruit>().resumeAnimalTime();
        }
    }
    /// <summary>
    /// This runs on quit and on backgrounding, and each tree writes its own record.
    /// </summary>
    public void saveDataBase()
    {
        for (int i = 0; i < totalTrees.Count; i++)
        {
            totalTrees[i].GetComponent<Fruit>().updateAnimalInfo();
        }
    }
	#endregion "D A T A B A S E"
}
