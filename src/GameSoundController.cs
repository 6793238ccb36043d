/*
 * Central sound player, reached through the static instance set in Awake. Awake reads the sound
 * setting from the PlayerPrefs key "SC" into status, and every play method assigns and plays a
 * clip only when status is 1. Each method either drives one of its own AudioSource fields or plays
 * on an AudioSource the caller passes in. Machine methods take state 0 for their running clip and
 * 1 for the shared readyBell. The pause and unpause methods toggle AudioListener.pause for all
 * audio and do not look at status.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class GameSoundController : MonoBehaviour
{
    public static GameSoundController instance;
    /// <summary>
    /// 1 enables sound. Any other value, including the 0 returned when the key was never saved,
    /// silences every play method. It is read once in Awake, and because it is public, other code
    /// can change it later without going through PlayerPrefs.
    /// </summary>
    public int status;
    public AudioSource loadingAus;
    public AudioSource buttonSoundSource;
    public AudioSource bgmSource;
    public AudioSource targetSource;
    public AudioSource dustbinAus;
    public AudioClip bgmClip;
    public AudioClip targetClip;
    public AudioClip dustbinClip;

    public AudioSource mixerAus;
    public AudioSource friesAus;
    public AudioSource cPAus;
    public AudioSource popAus;
    public AudioSource gameWinAus;
    public AudioSource gameFailAus;
    public AudioClip runningMixerClip;
    public AudioClip runningCornPeelerClip;
    public AudioClip friesClip;
    public AudioClip runningPopClip;
    public AudioClip farmSelectClip;
    public AudioClip seedsPlacingClip;
    public AudioClip cropCuttingClip;
    public AudioClip balloonBlast;
    public AudioClip loadingSound1;
    public AudioClip readyBell;
    public AudioClip buttonClickSound;
    public AudioClip coinsColectClip;
    public AudioClip coinsDropClip;
    public AudioClip basketClickClip;
    public AudioClip gameWinClip;
    public AudioClip gameFailClip;
    public AudioClip[] femaleIndicateClip;
    public AudioClip[] maleIndicateClip;
    public AudioClip[] maleAngryClip;
    public AudioClip[] femaleAngryClip;
    public AudioClip[] maleHappyClip;
    public AudioClip[] femaleHappyClip;
    public AudioSource tablePlacingAus;
    public AudioSource fishcutterAus;
    public AudioSource milkShakeAus;
    public AudioSource iceMachineAus;
    public AudioSource sewingAus;
    public AudioClip tablePlacing;
    public AudioClip choppingFish;
    public AudioClip milkShakeRoate;
    public AudioClip iceMahineRotate;
    public AudioClip sewingClip;
    public AudioClip panFryClip;
    public AudioClip rocketClip;
    public AudioClip foodAcceptSound;
    public AudioClip cowSound;
    public AudioClip henSound;
    public AudioClip sheepSound;

    public AudioClip flowerCutClip;
    public AudioClip breadMakerMachine;
    public AudioClip popCornMachineClip;
    public AudioClip coffeeMachineClip;
    public AudioClip sunflowerMachineClip;
    public AudioClip sauceClip;

    // Use this for initialization
    void Awake()
    {
        instance = this;
        status = getSoundStatus();
        // Runs right after status is read, so the target sound plays at scene start only if sound
        // is on.
        playTargetSound();

    }

    public int getSoundStatus()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so sound stays off until something
        // stores 1 under "SC".
        return PlayerPrefs.GetInt("SC");
    }


    public void buttonClick()
    {
        if (status == 1)
        {
            // Setting the clip and calling Play restarts the source and cuts off whatever was
            // playing on it. buttonSoundSource is shared by the button, basket, accept and loading
            // sounds, so each of these interrupts the others.
            buttonSoundSource.clip = buttonClickSound;
            buttonSoundSource.Play();
        }
    }

    public void playTargetSound()
    {
        if (status == 1)
        {
            targetSource.clip = targetClip;
            targetSource.Play();
        }
    }

    public void playBGM()
    {
        if (status == 1)
        {
            bgmSource.clip = bgmClip;
            bgmSource.Play();
        }
    }

    public void playMixerSound(int state)
    {
        if (status == 1)
        {
            // A state other than 0 or 1 matches no case, so the source keeps its previous clip and
            // Play replays that clip. The same holds for every state switch below.
            switch (state)
            {
                case 0:
                    mixerAus.clip = runningMixerClip;
                    break;
                case 1:
                    mixerAus.clip = readyBell;
                    break;
            }
            mixerAus.Play();
        }
    }

    public void playcPMachineSound(int state)
    {
        if (status == 1)
        {
            switch (state)
            {
                case 0:
                    cPAus.clip = runningCornPeelerClip;
                    break;
                case 1:
                    cPAus.clip = readyBell;
                    break;
            }
            cPAus.Play();
        }
    }

    public void playFMachineSound(int state)
    {
        if (status == 1)
        {
            switch (state)
            {
                case 0:
                    friesAus.clip = friesClip;
                    break;
                case 1:
                    friesAus.clip = readyBell;
                    break;
            }
            friesAus.Play();
        }
    }

    public void playPMachineSound(int state)
    {
        if (status == 1)
        {
            switch (state)
            {
                case 0:
                    popAus.clip = runningPopClip;
                    break;
                case 1:
                    popAus.clip = readyBell;
                    break;
            }
            popAus.Play();
        }
    }


    /// <summary>
    /// States: 0 plays the field-select clip, 1 the seed-placing clip, 2 the crop-cutting clip.
    /// </summary>
    public void playFarmSound(GameObject farmLand, int state)
    {
        if (status == 1)
        {
            // farmLand must carry an AudioSource, which is looked up on every call.
            switch (state)
            {
                case 0:
                    farmLand.GetComponent<AudioSource>().clip = farmSelectClip;
                    break;
                case 1:
                    farmLand.GetComponent<AudioSource>().clip = seedsPlacingClip;

                    break;
                case 2:
                    farmLand.GetComponent<AudioSource>().clip = cropCuttingClip;
                    break;
            }


            // Play is still reached for an unmatched state and replays whatever clip the field's
            // source last held.
            farmLand.GetComponent<AudioSource>().Play();
        }
    }

    /// <summary>
    /// The caller supplies the source, so several coin sounds can play at once on different
    /// objects.
    /// </summary>
    public void playCoinsCollectSound(AudioSource cAus)
    {
        if (status == 1)
        {
            cAus.clip = coinsColectClip;
            cAus.Play();
        }
    }

    public void playCoinsDropSound(AudioSource cAus)
    {
        if (status == 1)
        {
            cAus.clip = coinsDropClip;
            cAus.Play();
        }
    }

    public void playBallonBlast(AudioSource bAus)
    {
        if (status == 1)
        {
            bAus.clip = balloonBlast;
            bAus.Play();
        }
    }

    public void playRocket(AudioSource rAus)
    {
        if (status == 1)
        {
            rAus.clip = rocketClip;
            rAus.Play();
        }
    }

    public void playBasketClickSound()
    {
        if (status == 1)
        {
            buttonSoundSource.clip = basketClickClip;
            buttonSoundSource.Play();
        }

    }
    public void playFlowerCutSound()
    {
        if (status == 1)
        {
            print("FlowerCutSound");
            // PlayOneShot layers the clip over sewingAus without replacing its assigned clip, so a
            // running sewing sound continues underneath.
            sewingAus.PlayOneShot(flowerCutClip);
        }
        
    }
    public void playDustbinSound()
    {
        if (status == 1)
        {
            dustbinAus.clip = dustbinClip;
            dustbinAus.Play();
        }

    }
    public void playGameWinSound()
    {
        if (status == 1)
        {
            gameWinAus.clip = gameWinClip;
            gameWinAus.Play();
        }

    }

    public void playGameLostSound()
    {
        if (status == 1)
        {
            gameFailAus.clip = gameFailClip;
            gameFailAus.Play();
        }
    }
    public void playCustomerSound(AudioSource cusAus, string id)
    {
        if (status == 1)
        {
            // Ids are matched case-sensitively: M for the male arrays, FM for the female arrays,
            // and suffixes 1, 2 and 3 for the indicate, angry and happy arrays. An unknown id
            // leaves cusAus's old clip in place and replays it.
            switch (id)
            {

                case "M1":
                    // The integer Random.Range excludes its upper bound, so a 3-clip array yields
                    // index 0, 1 or 2. An empty array gives Range(0, 0) = 0, and indexing it
                    // throws.
                    cusAus.clip = maleIndicateClip[UnityEngine.Random.Range(0, maleIndicateClip.Length)];
                    break;
                case "M2":
                    cusAus.clip = maleAngryClip[UnityEngine.Random.Range(0, maleAngryClip.Length)];
                    break;
                case "M3":
                    cusAus.clip = maleHappyClip[UnityEngine.Random.Range(0, maleHappyClip.Length)];
                    break;
                case "FM1":
                    cusAus.clip = femaleIndicateClip[UnityEngine.Random.Range(0, femaleIndicateClip.Length)];
                    break;
                case "FM2":
                    cusAus.clip = femaleAngryClip[UnityEngine.Random.Range(0, femaleAngryClip.Length)];
                    break;
                case "FM3":
                    cusAus.clip = femaleHappyClip[UnityEngine.Random.Range(0, femaleHappyClip.Length)];
                    break;
            }
            cusAus.Play();
        }
    }

    public void passSounds()
    {
        // Pauses every AudioSource through the global listener, whatever status holds.
        // pauseGameSounds does the same.
        AudioListener.pause = true;
    }
    public void unpassSounds()
    {
        AudioListener.pause = false;
    }
    public void playLoadingSound()
    {
        if (status == 1)
        {
            // status is checked only here. The coroutine then plays both steps without checking it
            // again.
            StartCoroutine(loadingSound());
        }
    }
    public IEnumerator loadingSound()
    {
        loadingAus.clip = loadingSound1;
        loadingAus.Play();
        // WaitForSeconds counts scaled time, so while Time.timeScale is 0 the second play waits
        // until time resumes.
        yield return new WaitForSeconds(0.5f);
        // The same loading clip starts again on a second source half a second later, overlapping
        // the first playback.
        buttonSoundSource.clip = loadingSound1;
        buttonSoundSource.Play();
    }
    public void playTablePlacingSouds()
    {
        if (status == 1)
        {
            tablePlacingAus.clip = tablePlacing;
            tablePlacingAus.Play();
        }

    }
    public void playFishCuttingSound()
    {
        if (status == 1)
        {
            fishcutterAus.clip = choppingFish;
            fishcutterAus.Play();
        }
    }

    public void playMilkShakeSound(int state)
    {
        if (status == 1)
        {
            switch (state)
            {

                case 0:
                    milkShakeAus.clip = milkShakeRoate;
                    break;
                case 1:
                    milkShakeAus.clip = readyBell;
                    break;
            }

            milkShakeAus.Play();
        }
    }
    public void playIceMachineSound(int state)
    {
        if (status == 1)
        {
            switch (state)
            {

                case 0:
                    iceMachineAus.clip = iceMahineRotate;
                    break;
                case 1:
                    iceMachineAus.clip = readyBell;
                    break;
            }

            iceMachineAus.Play();
        }

    }
    public void playSewingSound(int state)
    {
        if (status == 1)
        {
            switch (state)
            {

                case 0:
                    sewingAus.clip = sewingClip;
                    break;
                case 1:
                    sewingAus.clip = readyBell;
                    break;
            }

            sewingAus.Play();
        }
    }
    public void playPanFrySound(AudioSource panAus, int state)
    {
        if (status == 1)
        {
            switch (state)
            {

                case 0:
                    panAus.clip = panFryClip;
                    break;
                case 1:
                    panAus.clip = readyBell;
                    break;
            }

            panAus.Play();
        }
    }
    public void playAnimalSound(AudioSource animalAus, string id)
    {
        if (status == 1)
        {
            // Ids are case-sensitive. Any other id replays the source's previous clip.
            switch (id)
            {

                case "Cow":
                    animalAus.clip = cowSound;
                    break;
                case "Hen":
                    animalAus.clip = henSound;
                    break;
                case "Sheep":
                    animalAus.clip = sheepSound;
                    break;
            }
            animalAus.Play();
        }

    }
    public void playAccpetSound()
    {
        if (status == 1)
        {
            buttonSoundSource.clip = foodAcceptSound;
            buttonSoundSource.Play();
        }
    }

    public void playBBqSound(AudioSource panAus, int state)
    {
        if (status == 1)
        {
            switch (state)
            {

                case 0:
                    // The BBQ running state reuses friesClip rather than a clip of its own.
                    panAus.clip = friesClip;
                    break;
                case 1:
                    panAus.clip = readyBell;
                    break;
            }

            panAus.Play();
        }
    }

    public void playBreadMakingSound(AudioSource panAus, int state)
    {
        // This and the next three methods follow the machine pattern on a source the caller passes
        // in: 0 plays the machine clip, 1 plays readyBell.
        if (status == 1)
        {
            switch (state)
            {

                case 0:
                    panAus.clip = breadMakerMachine;
                    break;
                case 1:
                    panAus.clip = readyBell;
                    break;
            }

            panAus.Play();
        }
    }

    public void coffeePourSound(AudioSource panAus, int state)
    {
        if (status == 1)
        {
            switch (state)
            {

                case 0:
                    panAus.clip = coffeeMachineClip;
                    break;
                case 1:
                    panAus.clip = readyBell;
                    break;
            }

            panAus.Play();
        }

    }
    public void popcornPrepareSound(AudioSource panAus, int state)
    {
        if (status == 1)
        {
            switch (state)
            {

                case 0:
                    panAus.clip = popCornMachineClip;
                    break;
                case 1:
                    panAus.clip = readyBell;
                    break;
            }

            panAus.Play();
        }
    }
    public void sunflowerOilSound(AudioSource panAus, int state)
    {
        if (status == 1)
        {
            switch (state)
            {

                case 0:
                    panAus.clip = sunflowerMachineClip;
                    break;
                case 1:
                    panAus.clip = readyBell;
                    break;
            }

            panAus.Play();
        }
    }



    public void playSauce(AudioSource rAus)
    {
        if (status == 1)
        {
            // Plays the sauce clip on the caller's source, replacing whatever was playing there.
            rAus.clip = sauceClip;
            rAus.Play();
        }
    }


    /// <summary>
    /// Same global effect as passSounds. unPauseGameSounds and unpassSounds both undo it.
    /// </summary>
    public void pauseGameSounds()
    {
        AudioListener.pause = true;
    }

    public void unPauseGameSounds()
    {
        AudioListener.pause = false;
    }

}
