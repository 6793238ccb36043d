/*
 * Runs four food machines: the juice mixer, the fries machine, the popcorn machine and the corn
 * peeler. A Machines component counts down and calls machineOpen. For the fries, popcorn and corn
 * peeler machines, machineOpen resets the sprite and effects and then calls back
 * Machines.machineAnimationComplete, which calls one of the fill methods here. Each fill method
 * gathers empty output places into scratch lists through its refresh method, turns them into
 * draggable products, marks them taken and clears the lists. In the bool place arrays false means
 * an empty place and true means a filled one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MachineController : MonoBehaviour {


	//machine types
	public static MachineController instance;
	public GameObject jMachine;
	/// <summary>
	/// unlockMachines activates this object and gives it its level sprite, while machineOpen and
	/// machineClose change the sprite of jMachine instead.
	/// </summary>
	public GameObject fullJMachine;
	public GameObject fMachine;
	public GameObject cMachine;

	//Added for corn peeler machine
	public GameObject cPMachine;
	/// <summary>
	/// Corn peeler variants indexed by upgrade level. unlockMachines copies one into cPMachine and
	/// copies that variant's three animators into the fields above.
	/// </summary>
	public GameObject[] cpMachines;


	//locks
	public GameObject[] juiceGlassLocks,ffriesLocks,popcornLocks,cBowlLocks;

	//cornPeeler machine compoments
	public Animator cornMoving,bladeRotating,seadsFalling;		
	/// <summary>
	/// Swapped between their on and off sprites by startCornPeelerMachine and
	/// stopCornPeelerMachine.
	/// </summary>
	public Image redLight,greenLight;							
	/// <summary>
	/// Shown at the end of the start animation and hidden at the end of the stop animation.
	/// </summary>
	public GameObject cornFullSprite;						
	public Sprite redLightOn,redLightOff,greenLightOn,greenLightOff; 


	/// <summary>
	/// Takes a bool per juice fruit (Tomato, Carrot, Cucumber) plus an integer "State".
	/// </summary>
	public Animator mixerAnimator;			//Juice machine animator

	//Machine effects
	public GameObject popCornParticles,fFriesParticles,juiceParticles;
	

	//Juice Mixer variables
	public bool[] freeJuiceGlasses;
	/// <summary>
	/// Parallel to freeJuiceGlasses: index i is the glass object for place i, and
	/// refreshFreeGlasses reads both arrays with the same index.
	/// </summary>
	public GameObject[] totalJuiceGlasses;

	/// <summary>
	/// Number of places initializeMachineFreeplaces opens, so it must not exceed the length of
	/// freeJuiceGlasses or juiceGlassLocks.
	/// </summary>
	public int juiceMixerCapacity;
	/// <summary>
	/// Copied into Machines.targetSeconds by calculateTime when a product enters the juice machine,
	/// and counted down in seconds.
	/// </summary>
	public int juiceMixerPreparingTime;

	//Friesmachine variables
	public bool[] freeFries;
	public GameObject[] totalFries;
	
	/// <summary>
	/// Besides setting how many places are opened, this also caps how many fries one run of
	/// fillFries can fill.
	/// </summary>
	public int fMachineCapacity;
	public int friesPreparingTime;

	//Cornbowl machine variables
	public bool[] freeCornBowls;
	public GameObject[] totalCornBowls;

	public int cPMachineCapacity;
	public int cornBowlPreparingTime;

	//Popcorn Machine variables
	public bool[] freePopCorns;
	public GameObject[] totalPopCorns;

	public int cMachineCapacity;
	public int popCornPreparingTime;

	/// <summary>
	/// Scratch lists filled by the refresh methods and cleared at the end of each fill. Each object
	/// list stays in step with its index list, so entry i of one matches entry i of the other.
	/// Refresh only appends, so calling it without a fill afterwards leaves duplicates for the next
	/// fill.
	/// </summary>
	List<GameObject> tempFreeGlasses = new List<GameObject>();
	 List<int> tempFreeGlassesIndex = new List<int>();
	 List<GameObject> tempFreeFries = new List<GameObject>();
	 List<int> tempFreeFriesIndex = new List<int>();
	 List<GameObject> tempFreeCornBowls = new List<GameObject>();
	 List<int> tempFreeCornBowlsIndex = new List<int>();
	 List<GameObject> tempFreePopcorns = new List<GameObject>();
	 List<int> tempFreePopCornIndex = new List<int>();

	/// <summary>
	/// Upgrade levels appended to sprite keys. For example, a jMachineStatus of 2 gives the key
	/// "JM2".
	/// </summary>
	public int jMachineStatus,fMachineStatus,cMachineStatus,cPMachineStatus;


	void Start ()
	{
		instance = this;

	}



	//Checks free status in free places of Juice Mixer
	public bool getFreeGlassStatus()
	{
		// Returns true as soon as any place is false, meaning empty. An empty array, or one with
		// all places filled, gives false. The other three status checks follow the same rule.
		for(int i=0;i <freeJuiceGlasses.Length;i++)
		{
			if(!freeJuiceGlasses[i])
			{
				return true;
			}
		}
		return false;
	}

	//Checks free status in free places of Fries machine
	public bool getFreeFriesStatus()
	{
		for(int i=0;i < freeFries.Length;i++)
		{
			if(!freeFries[i])
			{
				return true;
			}
		}
		return false;
	}

	//Checks free status in free places of PopCorn machine
	public bool getFreePopCornStatus()
	{
		for(int i=0;i < freePopCorns.Length;i++)
		{
			if(!freePopCorns[i])
			{
				return true;
			}
		}
		return false;
	}

	//Checks free status in free places of cornBowl machine
	public bool getFreeCornBowlStatus()
	{
		for(int i=0;i < freeCornBowls.Length;i++)
		{
			if(!freeCornBowls[i])
			{
				return true;
			}
		}
		return false;
	}


	//Fills juice glass in one of its free places
	public void fillJuiceGlasses(string id)
	{
		// Collects the empty glass places into the scratch lists. If there are none, the method
		// only clears them.
		refreshFreeGlasses();
		int total = tempFreeGlasses.Count;
		if(total >0)
		{
			// The loop runs once, so a single juice run fills only the first empty glass, even
			// when more are free.
			for(int i=0;i <1;i++)
			{
				if(total >0)
				{
					tempFreeGlasses[i].transform.GetChild(0).GetComponent<ParticleSystem>().Play();
					enableJuiceGlass(tempFreeGlasses[i],id);
					// Marks the place as filled so later refreshes skip it, and stores the place
					// index on the item.
					freeJuiceGlasses[tempFreeGlassesIndex[i]] = true;
					tempFreeGlasses[i].GetComponent<ItemDrag>().productPlaceId = tempFreeGlassesIndex[i];
					total--;
					punchProduct(tempFreeGlasses[i]);
				 	// Help icon 2 is the one Machines.OnDrop disables when the next product enters
				 	// a machine.
				 	UnlockTable.instance.enableHelpIcon(2, tempFreeGlasses[i].transform.localPosition,0f,150f,0f,
            	"Now your juice is ready to serve..!!","Juice ready Help");
					
				}
			}
		}
		tempFreeGlasses.Clear();
		tempFreeGlassesIndex.Clear();
	}


	//Fills Fries in one of its free places
	public void fillFries(string id)
	{
		refreshFries();
		int total = tempFreeFries.Count;
		if(total >0)
		{
			// Fills every free place, up to fMachineCapacity, and total stops indexing past the
			// list. Example: with capacity 3 and places 0 and 2 empty, loop steps i=0 and i=1 fill
			// places 0 and 2, and step i=2 is skipped.
			for(int i=0;i<fMachineCapacity;i++)
			{
				if(total >0)
				{
					tempFreeFries[i].transform.GetChild(0).GetComponent<ParticleSystem>().Play();
					// The sprite key is "FF" plus the fries level from SeedsGrowing, e.g. "FF1".
					tempFreeFries[i].GetComponent<ItemDrag>().plate.GetComponent<Image>().sprite = FarmSpriteController.instance.returnSprite("FF"+SeedsGrowing.instance.fFriesStatus);
					tempFreeFries[i].GetComponent<ItemDrag>().plateId = "Fries";
					tempFreeFries[i].tag = "FFries";
					tempFreeFries[i].gameObject.GetComponent<ItemDrag>().productPlaceId = tempFreeFriesIndex[i];
					// Lets the item receive drag events again; acceptMachineProduct turns this off
					// when the item is used.
					tempFreeFries[i].GetComponent<CanvasGroup>().blocksRaycasts = true;
					freeFries[tempFreeFriesIndex[i]] = true;
					total--;
					punchProduct(tempFreeFries[i]);
				 	UnlockTable.instance.enableHelpIcon(5, tempFreeFries[i].transform.localPosition,0f,150f,0f,
            	"Now your French Fries are ready to serve..!!","FFries ready Help");
				}
			}
		}
		tempFreeFries.Clear();
		tempFreeFriesIndex.Clear();
	}


	//Fills PopCorn in one of its free places
	public void fillPopCorns(string id)
	{
		refreshPopCorns();
		int total = tempFreePopcorns.Count;
		if(total >0)
		{
			// Same min(capacity, free places) rule as fillFries, using popcorn sprites and tags
			// and showing no help icon.
			for(int i=0;i<cMachineCapacity;i++)
			{
				if(total >0)
				{
					tempFreePopcorns[i].transform.GetChild(0).GetComponent<ParticleSystem>().Play();
					tempFreePopcorns[i].GetComponent<ItemDrag>().plate.GetComponent<Image>().sprite = FarmSpriteController.instance.returnSprite("Pop"+SeedsGrowing.instance.popCornStatus);
					tempFreePopcorns[i].GetComponent<ItemDrag>().plateId = "PopCorn";
					tempFreePopcorns[i].tag =  "PopCorn";
					tempFreePopcorns[i].GetComponent<ItemDrag>().productPlaceId = tempFreePopCornIndex[i];
					tempFreePopcorns[i].GetComponent<CanvasGroup>().blocksRaycasts = true;
					freePopCorns[tempFreePopCornIndex[i]] =  true;
					total--;
					punchProduct(tempFreePopcorns[i]);
				}
			}
		}
		tempFreePopcorns.Clear();
		tempFreePopCornIndex.Clear();
	}


	//Fills Cornbowl in one of its free places
	public void fillCornBowls(string id)
	{
		refreshCornBowls();
		int total = tempFreeCornBowls.Count;
		if(total >0)
		{
			// Same fill rule again for corn bowls, using "CB" sprite keys and help icon 8.
			for(int i=0;i<cPMachineCapacity;i++)
			{
				if(total >0)
				{
					tempFreeCornBowls[i].transform.GetChild(0).GetComponent<ParticleSystem>().Play();
					tempFreeCornBowls[i].GetComponent<ItemDrag>().plate.GetComponent<Image>().sprite = FarmSpriteController.instance.returnSprite("CB"+SeedsGrowing.instance.cBowlStatus);
					tempFreeCornBowls[i].GetComponent<ItemDrag>().plateId = "CBowl";
					tempFreeCornBowls[i].tag = "CBowl";
					tempFreeCornBowls[i].GetComponent<ItemDrag>().productPlaceId = tempFreeCornBowlsIndex[i];
					tempFreeCornBowls[i].GetComponent<CanvasGroup>().blocksRaycasts = true;
					freeCornBowls[tempFreeCornBowlsIndex[i]] =  true;
					total--;
					punchProduct(tempFreeCornBowls[i]);
					UnlockTable.instance.enableHelpIcon(8, tempFreeCornBowls[i].transform.localPosition,0f,150f,0f,
            	"Now your Corn seeds are ready to serve..!!","CBowl ready Help");
				}
			}
		}
		tempFreeCornBowls.Clear();
		tempFreeCornBowlsIndex.Clear();
	}


	//refersh Juice glass places
	public void refreshFreeGlasses()
	{
		// Appends each place whose flag is false, together with its index, in ascending order. It
		// does not clear the lists first.
		for(int i=0;i <freeJuiceGlasses.Length;i++)
		{
			if(!freeJuiceGlasses[i])
			{
				tempFreeGlasses.Add(totalJuiceGlasses[i]);
				tempFreeGlassesIndex.Add(i);
			}

		}
	}


	//refresh cut fries places
	public void refreshFries()
	{
		for(int i=0;i <freeFries.Length;i++)
		{
			if(!freeFries[i])
			{
				tempFreeFries.Add(totalFries[i]);
				tempFreeFriesIndex.Add(i);
			}

		}
	}

	//refresh popCorn places
	public void refreshPopCorns()
	{
		for(int i=0;i <freePopCorns.Length;i++)
		{
			if(!freePopCorns[i])
			{
				tempFreePopcorns.Add(totalPopCorns[i]);
				tempFreePopCornIndex.Add(i);
			}

		}
	}

	//refresh cornBowl places
	public void refreshCornBowls()
	{
		for(int i=0;i <freeCornBowls.Length;i++)
		{
			if(!freeCornBowls[i])
			{
				tempFreeCornBowls.Add(totalCornBowls[i]);
				tempFreeCornBowlsIndex.Add(i);
			}

		}
	}

	//Enables juice glass depending on given product
	public void enableJuiceGlass(GameObject glass,string id)
	{
		// Only Tomato, Carrot and Cucumber change the glass. Each chooses its own sprite key
		// prefix and tag, and all three share the plate id "Juice"; any other id leaves the glass
		// as it was.
		switch (id)
		{
		case "Tomato" :
			glass.GetComponent<ItemDrag>().plate.GetComponent<Image>().sprite = FarmSpriteController.instance.returnSprite("TJ"+SeedsGrowing.instance.tJuiceStatus);
			glass.tag = "TJuice";
			glass.GetComponent<CanvasGroup>().blocksRaycasts = true;
			glass.GetComponent<ItemDrag>().plateId = "Juice";

			break;

		case "Carrot" :
			glass.GetComponent<ItemDrag>().plate.GetComponent<Image>().sprite = FarmSpriteController.instance.returnSprite("CaJ"+SeedsGrowing.instance.caJuiceStatus);
			glass.tag = "CaJuice";
			glass.GetComponent<CanvasGroup>().blocksRaycasts = true;
			glass.GetComponent<ItemDrag>().plateId = "Juice";
			break;

		case "Cucumber" :
			glass.GetComponent<ItemDrag>().plate.GetComponent<Image>().sprite = FarmSpriteController.instance.returnSprite("CuJ"+SeedsGrowing.instance.cuJuiceStatus);
			glass.tag = "CuJuice";
			glass.GetComponent<CanvasGroup>().blocksRaycasts = true;
			glass.GetComponent<ItemDrag>().plateId = "Juice";
			break;

		}
	}

	//Checks machines available status 
	//if not available it means its used by customers
	public bool getMachineFreePlaceStatus(string id)
	{
		// Keys are machine tags. Any other id returns false, so a drop on a machine with another
		// tag is refused.
		bool status = false;
		switch (id)
		{
		case "JMachine" :
			status = getFreeGlassStatus();
			break;

		case"FMachine" :
			status = getFreeFriesStatus();
			break;

		case "CMachine" :
			status = getFreePopCornStatus();
			break;

		case "CPMachine" :
			status = getFreeCornBowlStatus();
			break;
		}

		return status;
	}



	//Machines initialization
	public void initializeMachineFreeplaces()
	{
		// Empties the first capacity places of each machine and hides their locks. Places beyond
		// the capacity keep their current flag and lock.
		for(int i=0;i <juiceMixerCapacity;i++ )
		{
			freeJuiceGlasses[i] = false;
			juiceGlassLocks[i].SetActive(false);
		}
		for(int i=0;i <fMachineCapacity;i++ )
		{
			freeFries[i] = false;
			ffriesLocks[i].SetActive(false);
		}


		for(int i=0;i <cMachineCapacity;i++ )
		{
			freePopCorns[i] = false;
			popcornLocks[i].SetActive(false);
		}

		for(int i=0;i <cPMachineCapacity;i++ )
		{
			freeCornBowls[i] = false;
			cBowlLocks[i].SetActive(false);
		}

	}




	//Invokes when machine machine opens
	public void machineOpen(string id)
	{
		// Keys are product tags. CBowl is the product taken by the popcorn machine (cMachine). The
		// juice cases clear their animator bool but do not call machineAnimationComplete here.
		switch (id)
		{
		case "Tomato" :
			jMachine.GetComponent<Image>().sprite = FarmSpriteController.instance.returnSprite("JM"+jMachineStatus);
			mixerAnimator.SetBool("Tomato",false);
			Play_StopMachineParticels("jMachine",0);
			break;

		case "Carrot" :
			jMachine.GetComponent<Image>().sprite = FarmSpriteController.instance.returnSprite("JM"+jMachineStatus);
			mixerAnimator.SetBool("Carrot",false);
			Play_StopMachineParticels("jMachine",0);
			break;

		case "Cucumber" :
			jMachine.GetComponent<Image>().sprite = FarmSpriteController.instance.returnSprite("JM"+jMachineStatus);
			mixerAnimator.SetBool("Cucumber",false);
			Play_StopMachineParticels("jMachine",0);
			break;

		case "Potato" :
			// The fries machine shows its FMO-prefixed sprite here and its FMC-prefixed sprite in
			// machineClose; machineAnimationComplete then fills the output places.
			fMachine.GetComponent<Image>().sprite = FarmSpriteController.instance.returnSprite("FMO"+fMachineStatus);
			Play_StopMachineParticels("fMachine",0);
			fMachine.GetComponent<Machines>().machineAnimationComplete();

			break;
	
		case "Corn" :
			print("Its Calling");
			cPMachine.GetComponent<Image>().sprite = FarmSpriteController.instance.returnSprite("CP"+cPMachineStatus);
			// The stop animation runs as a coroutine over later frames, while the next line fills
			// the bowls in this same call.
			stopCornPeelerMachine();
			cPMachine.GetComponent<Machines>().machineAnimationComplete();
			break;

		case "CBowl" :
			cMachine.GetComponent<Image>().sprite = FarmSpriteController.instance.returnSprite("PMO"+cMachineStatus);
			Play_StopMachineParticels("cMachine",0);
			cMachine.GetComponent<Machines>().machineAnimationComplete();
			break;

		}
	}


	//Invokes when machine closes and prepare product
	public void machineClose(string id,GameObject currentMachine)
	{
		// Called from Machines.OnDrop with the dropped item's tag. It plays that product's burst
		// on the receiving machine and starts the effects. The CBowl case plays no burst.
		switch (id)
		{

		case "Tomato" :
			currentMachine.GetComponent<Machines>().tomatoBlast.Play();
			jMachine.GetComponent<Image>().sprite =  FarmSpriteController.instance.returnSprite("JM"+jMachineStatus);
			mixerAnimator.SetBool("Tomato",true);
			Play_StopMachineParticels("jMachine",1);	
			break;

		case "Carrot" :
			currentMachine.GetComponent<Machines>().carrotBlast.Play();
			jMachine.GetComponent<Image>().sprite =  FarmSpriteController.instance.returnSprite("JM"+jMachineStatus);
			mixerAnimator.SetBool("Carrot",true);
			Play_StopMachineParticels("jMachine",1);	
			break;

		case "Cucumber" :
			currentMachine.GetComponent<Machines>().cucumberBlast.Play();
			jMachine.GetComponent<Image>().sprite = FarmSpriteController.instance.returnSprite("JM"+jMachineStatus);
			mixerAnimator.SetBool("Cucumber",true);
			Play_StopMachineParticels("jMachine",1);	
			break;

		case "Potato" :
			currentMachine.GetComponent<Machines>().potatoBlast.Play();
			fMachine.GetComponent<Image>().sprite = FarmSpriteController.instance.returnSprite("FMC"+fMachineStatus);
			Play_StopMachineParticels("fMachine",1);	
			break;

		case "Corn" :
			currentMachine.GetComponent<Machines>().cornBlast.Play();
			cPMachine.GetComponent<Image>().sprite =  FarmSpriteController.instance.returnSprite("CP"+cPMachineStatus);
			startCornPeelerMachine();
			break;

		case "CBowl" :
			cMachine.GetComponent<Image>().sprite = FarmSpriteController.instance.returnSprite("PMC"+cMachineStatus);
			Play_StopMachineParticels("cMachine",1);	
			break;
				}
	}

	//Play_StopMachineParticels  for machines
	public void Play_StopMachineParticels(string id,int status)
	{
		// A status of 1 starts the effects and any other value stops them. For fries and popcorn,
		// children 0 and 1 are active while working and child 2 is active while idle. jMachine
		// only sets the mixer State on start and does nothing on stop.
		if(status==1)
		{

			switch(id)
			{
			case "jMachine":
				mixerAnimator.SetInteger("State",1);
				break;

			case "fMachine":
				fFriesParticles.transform.GetChild(2).gameObject.SetActive(false);
				fFriesParticles.transform.GetChild(0).gameObject.SetActive(true);
				fFriesParticles.transform.GetChild(1).gameObject.SetActive(true);
				break;

			case "cMachine":
				popCornParticles.transform.GetChild(2).gameObject.SetActive(false);
				popCornParticles.transform.GetChild(0).gameObject.SetActive(true);
				popCornParticles.transform.GetChild(1).gameObject.SetActive(true);
				break;
			}
		}
		else
		{

			switch(id)
			{
			case "jMachine":
				break;

			case "fMachine":
				fFriesParticles.transform.GetChild(0).gameObject.SetActive(false);
				fFriesParticles.transform.GetChild(1).gameObject.SetActive(false);
				fFriesParticles.transform.GetChild(2).gameObject.SetActive(true);
				break;

			case "cMachine":
				popCornParticles.transform.GetChild(0).gameObject.SetActive(false);
				popCornParticles.transform.GetChild(1).gameObject.SetActive(false);
				popCornParticles.transform.GetChild(2).gameObject.SetActive(true);
				break;
			}
		}
	}


	//To unlock machines based on upgrade status
	public void unlockMachines(string[] machineNames,int[] updateStatus,int[] unlockStatus)
	{
		// The three arrays are parallel by index and must be at least as long as machineNames. A
		// zero unlockStatus leaves the machine inactive. Otherwise updateStatus picks the level
		// sprite; for example, FMachine at level 1 uses "FMO1".
		for(int i=0;i <machineNames.Length;i++)
		{
			switch(machineNames[i])
			{
			case "JMachine" :
				if(unlockStatus[i]!=0)
				{
					fullJMachine.SetActive(true);
					fullJMachine.GetComponent<Image>().sprite = FarmSpriteController.instance.returnSprite("JM"+updateStatus[i]);
				}
				break;
			case "FMachine" :
				if(unlockStatus[i]!=0)
				{
					fMachine.SetActive(true);
					fMachine.GetComponent<Image>().sprite =  FarmSpriteController.instance.returnSprite("FMO"+updateStatus[i]);		
				}	
				break;

			case "CMachine" :
				if(unlockStatus[i]!=0)
				{
					cMachine.SetActive(true);
					cMachine.GetComponent<Image>().sprite = FarmSpriteController.instance.returnSprite("PMO"+updateStatus[i]);
				}
				break;

			case "CPMachine" :
				if(unlockStatus[i]!=0)
				{
					// The level also indexes cpMachines, so the peeler object and its animators
					// are replaced. The peeler animations rely on this having run first.
					cPMachine = cpMachines[updateStatus[i]];	
					cornMoving = cPMachine.GetComponent<Machines>().cornMoving;
					bladeRotating = cPMachine.GetComponent<Machines>().bladeRotating;
					seadsFalling = cPMachine.GetComponent<Machines>().seadsFalling;
					cPMachine.SetActive(true);
					cPMachine.GetComponent<Image>().sprite = FarmSpriteController.instance.returnSprite("CP"+updateStatus[i]);
				}
				break;

			}
		}
	}
	//To start or stop corPeeler machine
	public void startCornPeelerMachine()
	{
		// Green on and red off while peeling; stopCornPeelerMachine reverses both.
		redLight.sprite = redLightOff;
		greenLight.sprite = greenLightOn;
		StartCoroutine(playCPMachineAnimation());
	}

	public void stopCornPeelerMachine()
	{
		redLight.sprite = redLightOn;
		greenLight.sprite = greenLightOff;
		StartCoroutine(stopCPMachineAnimation());
	}

	//Playing cPmachine animaiton Start
	private IEnumerator playCPMachineAnimation()
	{
		// Staggers the parts: the blade starts at once, the corn after 0.5 s, the seeds 0.3 s
		// later, and the full corn image shows 1 s after that, 1.8 s in all.
		bladeRotating.SetTrigger("Start");
		yield return new WaitForSeconds(0.5f);
		cornMoving.SetTrigger("Start");
		yield return new WaitForSeconds(0.3f);
		seadsFalling.SetTrigger("Start");
		yield return new WaitForSeconds(1f);
		cornFullSprite.SetActive(true);
		yield return 0;
	}
	//Play stop animation
	private IEnumerator stopCPMachineAnimation()
	{
		// Fires the blade and corn triggers together, the seeds trigger after 0.3 s, and hides the
		// full corn image 0.3 s later.
		bladeRotating.SetTrigger("Start");
		cornMoving.SetTrigger("Start");
		yield return new WaitForSeconds(0.3f);
		seadsFalling.SetTrigger("Start");
		yield return new WaitForSeconds(0.3f);
		cornFullSprite.SetActive(false);
		yield return 0;
	}

	public void punchProduct(GameObject prd)
	{
		// Swells the item by 0.4 on each local axis and springs back over 1.5 s.
		iTween.PunchScale(prd,iTween.Hash("x",0.4f,"y",0.4f,"z",0.4f,"time",1.5f,"islocal",true,"easetype","linear"));
	}
}
