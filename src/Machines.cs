/*
 * Lets a machine accept a raw product dropped on it and time its preparation. OnDrop checks that
 * the machine is idle, that the controller has an empty output place and that the product suits
 * this machine. It then closes the machine, loads the preparing time, consumes the dropped item
 * and starts a per-frame countdown. At zero the countdown calls MachineController.machineOpen,
 * which for the fries, popcorn and corn peeler machines calls back machineAnimationComplete to
 * fill the outputs and free the machine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class Machines : MonoBehaviour , IBeginDragHandler, IDragHandler, IEndDragHandler,IDropHandler {
	
	/// <summary>
	/// True from an accepted drop until startMachine runs; while it is true, further drops are
	/// refused.
	/// </summary>
	public bool isMachineActive;

	public ParticleSystem tomatoBlast,potatoBlast;
	public ParticleSystem carrotBlast,cornBlast,brinjalBlast,cucumberBlast;

	public Animator cornMoving,bladeRotating,seadsFalling;  //Animator for cornPeeler

	/// <summary>
	/// Tag of the accepted product. It is passed to machineOpen and the fill methods, then cleared.
	/// </summary>
	public string givenProduct;
	public float targetSeconds;

	/// <summary>
	/// Read from the level data in Start; checkIsValid uses it to gate carrots.
	/// </summary>
	public int currentLevel;
	// Use this for initialization
	void Start () {
		currentLevel = Gamemanager.instance.db.currentPlayingLevel;


	}
	
	IEnumerator updateCoroutine() {
		// Subtracts each frame's time until it reaches zero; for example, 5 s at 60 fps takes
		// about 300 frames. If isMachineActive becomes false first, the loop ends without opening
		// the machine.
		while(isMachineActive){
			targetSeconds -= Time.deltaTime;
			if(targetSeconds<=0){
				MachineController.instance.machineOpen(givenProduct);
				break;
			}
			yield return 0; // allow for pause
		}
	}


	//Before Machine starts
	public void OnBeginDrag(PointerEventData eventData)
	{
	}


	public void OnDrag(PointerEventData eventData)
	{
	}

	public void OnEndDrag(PointerEventData eventData)
	{
	}


	//Machine entered with product
	public void OnDrop(PointerEventData eventData)
	{
		// All three checks must pass. This machine's own tag decides which output places are
		// counted.
		if(!isMachineActive && MachineController.instance.getMachineFreePlaceStatus(gameObject.tag) && checkIsValid(eventData.pointerDrag.tag))
		{
			machineJump(gameObject);
			MachineController.instance.machineClose(eventData.pointerDrag.tag,gameObject);
			calculateTime();
			givenProduct = eventData.pointerDrag.tag;
			isMachineActive = true;
			// Consumes the dragged item and frees its slot before the countdown starts.
			acceptMachineProduct(eventData.pointerDrag.gameObject);
			StartCoroutine(updateCoroutine());
		 	UnlockTable.instance.disabelIcon(2,"Disable Juice Machine Help");
		 	UnlockTable.instance.disabelIcon(5,"Disable FMachine Help");
		 	UnlockTable.instance.disabelIcon(8,"Disable CPMachine Help");
		}
	}



	//Invokes in machines when animation on product complete
	public void machineAnimationComplete()
	{
		// startMachine reads givenProduct, so it is cleared only afterwards.
		startMachine(givenProduct);
		givenProduct = string.Empty;
	}






	//Machine starts to prepare product
	public void startMachine(string givenProductName)
	{
		// Each case sets isMachineActive to false, which re-allows drops. A tag that matches no
		// case leaves the machine active.
		switch (gameObject.tag)
		{
		case "JMachine" :
			machineJump(gameObject);
			mixerStart(givenProductName);
			GameSoundController.instance.playMixerSound(1);
			isMachineActive = false;				
			break;
		case "FMachine" :
			machineJump(gameObject);
			FriesStart(givenProductName);
			GameSoundController.instance.playFMachineSound(1);
			isMachineActive = false;
			break;
		case "CMachine" :
			machineJump(gameObject);
			PopCornsStarts(givenProduct);
			GameSoundController.instance.playPMachineSound(1);
			isMachineActive = false;
			break;
		case "CPMachine" :
			machineJump(gameObject);
			cornBowlStarts(givenProduct);
			GameSoundController.instance.playcPMachineSound(1);
			isMachineActive = false;
			break;
		}

	}

	//Mixer starts preparing product
	public void mixerStart(string givenProductName)
	{
		// Resets this machine's own animator State to 0 before filling the glasses.
		gameObject.GetComponent<Animator>().SetInteger("State",0);
		MachineController.instance.fillJuiceGlasses(givenProductName);
	}

	//Fries machines starts preparing product
	public void FriesStart(string givenProductName)
	{
		MachineController.instance.fillFries(givenProductName);	
	}

	//Popcorn machine starts preparing product
	public void PopCornsStarts(string givenProduct)
	{
		MachineController.instance.fillPopCorns(givenProduct);
	}

	//cornbowl machine starts preparing 
	public void cornBowlStarts(string givenProduct)
	{
		MachineController.instance.fillCornBowls(givenProduct);
	}

	//Machines depending on machine chooses the preparing time
	public void calculateTime()
	{
		// Also plays the machine's start sound. Tags that match no case leave targetSeconds
		// unchanged.
		switch(gameObject.tag)
		{
		case "JMachine" : 
			GameSoundController.instance.playMixerSound(0);
			targetSeconds =	MachineController.instance.juiceMixerPreparingTime;
			break;
		case "FMachine":
			GameSoundController.instance.playFMachineSound(0);
			targetSeconds =	MachineController.instance.friesPreparingTime;
			break;
		case "CMachine":
			GameSoundController.instance.playPMachineSound(0);
			targetSeconds =	MachineController.instance.popCornPreparingTime;
			break;
		case "CPMachine":
			GameSoundController.instance.playcPMachineSound(0);
			targetSeconds =	MachineController.instance.cornBowlPreparingTime;
			break;
		default:
			break;
		}
	}

	//Checks given product is valid or not to enter that machine 
	public bool checkIsValid(string productName)
	{
		// Pairs each product tag with the one machine tag that accepts it. Carrot also needs
		// currentLevel above 12, so level 12 rejects it and level 13 accepts it. Tags that are not
		// listed give false.
		bool isvalid = false;
		switch (productName)
		{
		case "Tomato" :
			if(gameObject.tag == "JMachine")
			{
				isvalid = true;
			}
			else
			{
				isvalid = false;
			}
			break;

		case "Carrot" :
			if(gameObject.tag == "JMachine" && currentLevel >12)
			{
				isvalid = true;
			}
			else
			{
				isvalid = false;
			}
			break;

		case "Cucumber" :
			if(gameObject.tag == "JMachine")
			{
				isvalid = true;
			}
			else
			{
				isvalid = false;
			}
			break;

		case "Corn" :
			if(gameObject.tag == "CPMachine")
			{
				isvalid = true;
			}
			else
			{
				isvalid = false;	
			}
			break;

		case "CBowl" :
			if(gameObject.tag =="CMachine")
			{
				isvalid = true;
			}
			else
			{
				isvalid = false;
			}
			break;

		case "Potato" :
			if(gameObject.tag =="FMachine")
			{
				isvalid = true;
			}
			else
			{
				isvalid = false;
			}
			break;
		}

		return isvalid;
	}

	//Accepts prepared food product
	public void acceptMachineProduct(GameObject givenProduct)		
	{

		// Turning off raycasts stops the item being dragged again. CBowl items go to
		// ProductPlacing.givenProductToCustomer, while other items free their place in
		// noOfFreePlacePositions by productPlaceId.
		givenProduct.GetComponent<ItemDrag>().resetPlate();
		givenProduct.GetComponent<CanvasGroup>().blocksRaycasts = false;
		if(givenProduct.tag == "CBowl")
		{
			ProductPlacing.instance.givenProductToCustomer(givenProduct,givenProduct.GetComponent<ItemDrag>().productPlaceId,givenProduct.tag);
		}
		else
		{
			ProductPlacing.instance.noOfFreePlacePositions[givenProduct.GetComponent<ItemDrag>().productPlaceId]  =false;
		}
		// Retagging keeps the item from passing checkIsValid on a later drop.
		givenProduct.tag = "Untagged";
	}


	//Invokes machines jump
	public void machineJump(GameObject machine)
	{
		// Bounces the machine 0.1 upward over 1 s.
		iTween.PunchPosition(machine , iTween.Hash("y",0.1f ,"time" , 1f));

	}
}
