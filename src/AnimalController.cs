using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// the main class for controlling the animals.
/// The Main duty of this class is to generate the animal on ready and also unlock the shops.
/// </summary>
public class AnimalController : MonoBehaviour
{
    public AnimalShopDBMS db;
    public GameObject fishPond;
    public Vector3[] cowPasturePositions;
    public bool[] freeCowPasture;
    public Vector3[] henCoopPositions;
    public bool[] freehenCoop;
    public Vector3[] sheepPasturePositions;
    public bool[] freeSheepPasture;
    public GameObject henPastureText, sheepPastureText, fishPondText;
    public GameObject[] henPastureObjects, sheepPastureObjects, fishPondObjects;

    /// holds the id for the animal

    public List<string> animalName = new List<string>();
    public List<int> animalId = new List<int>();
    public List<int> animalStatus = new List<int>();
    public List<string> targetDate = new List<string>();

    //holds the animal objects to spawn.
    public List<GameObject> totalCows = new List<GameObject>();
    public List<GameObject> totalHens = new List<GameObject>();
    public List<GameObject> totalSheeps = new List<GameObject>();
    public List<GameObject> totalAnimals = new List<GameObject>();


    /// <summary>
    /// The name, id, status and date lists are parallel and indexed alike; each must have at least
    /// animalName.Count entries.
    /// </summary>
    public void initializeAnimals()
    {
        for (int i = 0; i < animalName.Count; i++)
        {
            enableAnimal(animalName[i], animalId[i], i);
        }
    }

    /// <summary>
    /// function for enabling (spawning ) the animals based on the given animal Id.
    /// </summary>
    /// <param name="name">animals name.</param>
    /// <param name="id">animals id.</param>
    public void enableAnimal(string name, int id, int i)
    {
        // id indexes the prefab list of that kind and must be in its range; FishPond entries only
        // unlock the pond and spawn no animal.
        switch (name)
        {
            case "Cow":
                setIdOfAnimals(totalCows[id].gameObject, name, id, animalStatus[i], targetDate[i]);
                totalCows[id].SetActive(true);
                totalAnimals.Add(totalCows[id]);
                break;
            case "Hen":
                setIdOfAnimals(totalHens[id].gameObject, name, id, animalStatus[i], targetDate[i]);
                totalHens[id].SetActive(true);
                totalAnimals.Add(totalHens[id]);
                unlockPasture(henPastureObjects, henPastureText);
                break;
            case "Sheep":
                setIdOfAnimals(totalSheeps[id].gameObject, name, id, animalStatus[i], targetDate[i]);
                totalSheeps[id].SetActive(true);
                totalAnimals.Add(totalSheeps[id]);
                unlockPasture(sheepPastureObjects, sheepPastureText);
                break;
            case "FishPond":
                unlockPasture(fishPondObjects, fishPondText);
                fishPond.GetComponent<BoxCollider2D>().enabled = true;
                break;
        }
    }

    /// <summary>
    /// Removes the locked tint from the pasture sprites and hides the unlock text.
    /// </summary>
    public void unlockPasture(GameObject[] pastureObjects, GameObject unlockText)
    {
        unlockText.SetActive(false);
        for (int i = 0; i < pastureObjects.Length; i++)
        {
            pastureObjects[i].GetComponent<SpriteRenderer>().color = Color.white;
        }
    }
    /// <summary>
    /// This method is to return the animal position on the field having max amount of difference between 
    /// to the previous animal of the same family .
    /// </summary>
    /// <param name="animal">The given animal to set the position .</param>
    /// <param name="animalSeatId">The actual animal id i.e. its position on the field when its generate.</param>
    /// <param name="animalTag">The animal name for the given animal .</param>
    /// <returns>returns the position for the animal()</returns>
    public Vector3 getAnimalPostion(GameObject animal, int animalSeatId, string animalTag)
    {
        Vector3 newPosition = new Vector3();
        switch (animalTag)
        {
            case "Cow":
                // In these arrays true means taken, despite the name; the spot being left is
                // released before the search, so an animal with no other free spot keeps its own.
                freeCowPasture[animalSeatId] = false; // set the original position to free
                newPosition = getCowPosition(animal, animalSeatId);
                break;
            case "Hen":
                freehenCoop[animalSeatId] = false;
                newPosition = getHenPostion(animal, animalSeatId);
                break;
            case "Sheep":
                freeSheepPasture[animalSeatId] = false;
                newPosition = getSheepPosition(animal, animalSeatId);
                break;
        }
        return newPosition;
    }

    /// <summary>
    /// Searches first after the current seat so animals move forward around the field, then wraps
    /// to the start; if every spot is taken the origin is returned.
    /// </summary>
    public Vector3 getCowPosition(GameObject animal, int seatId)
    {
        //find a cow spot next to the animal
        for (int i = seatId + 1; i < freeCowPasture.Length; i++)
        {
            if (!freeCowPasture[i])
            {
                animal.GetComponent<Animal>().seaId = i;
                freeCowPasture[i] = true;
                return cowPasturePositions[i];
            }
        }

        //find a cow spot before the animal

        for (int i = 0; i < freeCowPasture.Length; i++)
        {
            if (!freeCowPasture[i])
            {
                animal.GetComponent<Animal>().seaId = i;
                freeCowPasture[i] = true;
                return cowPasturePositions[i];
            }
        }
        return new Vector3();
    }

    public Vector3 getHenPostion(GameObject animal, int seatId)
    {
        for (int i = seatId + 1; i < henCoopPositions.Length; i++)
        {
            if (!freehenCoop[i])
            {
                animal.GetComponent<Animal>().seaId = i;
                freehenCoop[i] = true;
                return henCoopPositions[i];
            }
        }
        for (int i = 0; i < henCoopPositions.Length; i++)
        {
            if (!freehenCoop[i])
            {
                animal.GetComponent<Animal>().seaId = i;
                freehenCoop[i] = true;
                return henCoopPositions[i];
            }
        }
        return new Vector3();
    }

    public Vector3 getSheepPosition(GameObject animal, int seatId)
    {
        for (int i = seatId + 1; i < sheepPasturePositions.Length; i++)
        {
            if (!freeSheepPasture[i])
            {
                animal.GetComponent<Animal>().seaId = i;
                freeSheepPasture[i] = true;
                return sheepPasturePositions[i];
            }
        }
        for (int i = 0; i < sheepPasturePositions.Length; i++)
        {
            if (!freeSheepPasture[i])
            {
                animal.GetComponent<Animal>().seaId = i;
                freeSheepPasture[i] = true;
                return sheepPasturePositions[i];
            }
        }
        return new Vector3();
    }

    /// <summary>
    /// method for setting up the animal information when its enabled in the game scene
    /// </summary>
    /// <param name="animal">the animal game object</param>
    /// <param name="animalName">the animal name </param>
    /// <param name="animalId">the animal id</param>
    /// <param name="animalStatus">the animal status</param>
    /// <param name="animalTargetDate">the animal target date for the status update</param>
    public void setIdOfAnimals(GameObject animal, string animalName, int animalId, int animalStatus, string animalTargetDate)
    {
        animal.GetComponent<Animal>().animalName = animalName;
        animal.GetComponent<Animal>().animalId = animalId;
        animal.GetComponent<Animal>().animalStatus = animalStatus;
        // The date is parsed only for animals in progress; a status of 0 leaves an empty date
        // string unparsed.
        if (animalStatus > 0)
        {
            animal.GetComponent<Animal>().targetPrepareDate = System.DateTime.ParseExact(animalTargetDate, "F", null);
        }
    }

    public void showMoreGames()
    {
        MoreGames.instance.ShowMoreGames();
    }

    // application things

    private void OnApplicationQuit()
    {
        saveDataBase();
    }

    void OnApplicationPause(bool status)
    {
        print("Pause Status" + status);
        // Saves and shows the pause screen only on going to background, and only if the game is
        // not already paused or over, so repeated pause events don't save or pause twice.
        if (status && !AnimalShopGamemanager.instance.isGamePaused && !AnimalShopGamemanager.instance.isGameOver)
        {
            saveDataBase();
            AnimalShopGamemanager.instance.mainCamera.gameObject.SetActive(false);
            AnimalShopGamemanager.instance.secondCamera.gameObject.SetActive(true);
            AnimalShopGamemanager.instance.jumpToShop();
            AnimalShopGamemanager.instance.pausePopUp.SetActive(true);
            AnimalShopGamemanager.instance.pauseGameTime();
        }
    }

    public void pauseAnimalTime()
    {
        for (int i = 0; i < totalAnimals.Count; i++)
        {
            totalAnimals[i].gameObject.GetComponent<Animal>().pauseAnimalTime();
        }
    }

    public void resumeAnimalTime()
    {
        for (int i = 0; i < totalAnimals.Count; i++)
        {
            totalAnimals[i].GetComponent<Animal>().resumeAnimalTime();
        }
    }

    /// <summary>
    /// Writes every spawned animal's current status and target date; unspawned animals are not in
    /// totalAnimals and are not saved.
    /// </summary>
    public void saveDataBase()
    {
        for (int i = 0; i < totalAnimals.Count; i++)
        {
            totalAnimals[i].GetComponent<Animal>().updateAnimalInfo();
        }

    }
}
