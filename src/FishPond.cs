using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The fish pond on the farm: fed with fish food, its fish are ready after their time and caught
/// with the net; one catch holds as many fish as the pond's upgrade status.
/// </summary>
public class FishPond : MonoBehaviour
{
    public int fishPondStatus;
    public int timeTocompletePrepare = 20;
    public bool isEmpty = true;
    public bool isPrepared;
    public float remainingSeconds;

    void Update()
    {
        // The countdown stops while the game is paused.
        if (!isEmpty && !isPrepared && !AnimalShopGamemanager.instance.isGamePaused)
        {
            remainingSeconds -= Time.deltaTime;
            if (remainingSeconds <= 0)
            {
                isPrepared = true;
                AnimalShopGamemanager.instance.displayCollectText.SetActive(true);
            }
        }
    }

    /// <summary>
    /// An empty or ready pond shows its popup with the food or the net; a growing one its status bar.
    /// </summary>
    private void OnMouseDown()
    {
        if (Input.touchCount < 2)
        {
            AnimalShopGamemanager gm = AnimalShopGamemanager.instance;
            GameObject popUp = gm.fishPopUp;
            if (!isEmpty && !isPrepared)
            {
                popUp = gm.animalStatusPopUp;
                popUp.SetActive(false);
                popUp.GetComponent<CropStatus>().Targetdate = DateTime.Now.AddSeconds(remainingSeconds);
                popUp.GetComponent<CropStatus>().filler.maxValue = timeTocompletePrepare;
            }
            else
            {
                popUp.transform.GetChild(2).GetComponent<Image>().color = isEmpty ? Color.white : Color.gray;
                popUp.transform.GetChild(3).GetComponent<Image>().color = isPrepared ? Color.white : Color.gray;
                popUp.transform.GetChild(2).GetComponent<Feeding>().enabled = isEmpty;
                popUp.transform.GetChild(3).GetComponent<CollectProducts>().enabled = isPrepared;
            }
            Vector3 position = transform.position;
            position.z = 100;
            popUp.transform.position = position;
            gm.currentPopUp.SetActive(false);
            gm.currentPopUp = popUp;
            popUp.SetActive(true);
        }
    }

    public void feedAnimal(string id)
    {
        if (isEmpty && id == "FishFood")
        {
            AnimalShopGamemanager.instance.currentPopUp.SetActive(false);
            isEmpty = false;
            remainingSeconds = timeTocompletePrepare;
        }
    }

    public void collectProduct()
    {
        if (isPrepared)
        {
            AnimalShopGamemanager.instance.currentPopUp.SetActive(false);
            AnimalShopGamemanager.instance.displayCollectText.SetActive(false);
            // The fish stay ready when the tables have no room for them.
            if (ProductController.instance.collectProduct(gameObject.tag, fishPondStatus))
            {
                isPrepared = false;
                isEmpty = true;
            }
        }
    }
}
