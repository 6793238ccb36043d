/*
 * Moves a car back and forth along its local x axis with iTween, in an endless cycle. It rotates
 * to face the way its name says, slides to the other end after a random delay, swaps its name
 * between "1" and "2", and repeats. An object with any other name never starts.
 */
using UnityEngine;
using System;

public class CarMoving : MonoBehaviour {

    public Vector2[] startPositions;

    void Start () {
        startRotate(this.gameObject.name);
    }

    public void rotateComplete () {
        // iTween calls this by method name when the rotation finishes.
        startMoving(returnTargetPosition(this.gameObject.name));
    }

    public void startMoving (float target) {
        // Waits 1 to 3 seconds, then takes 3 to 8 seconds.
        iTween.MoveTo(this.gameObject, iTween.Hash("delay", UnityEngine.Random.Range(1.0f,3.0f), "x", target, "time",UnityEngine.Random.Range(3.0f, 8.0f), "easetype", "Linear", "islocal", true, "onComplete", "movecomplete" ));
    }

    public void movecomplete () {
        setVehicalName(this.gameObject.name);
        startRotate(this.gameObject.name);
    }

    public float returnTargetPosition (string id) {
        switch(id) {
            // Car "1" heads to startPositions[1] and car "2" to startPositions[0], so the array
            // needs at least two entries.
            case "1" : return startPositions[1].x;
            case "2" : return startPositions[0].x;
            default : return 0.0f;
        }
    }

    public void startRotate (string id) {
        switch(id) {
            case "1" :  iTween.RotateTo(this.gameObject, iTween.Hash("y", 0 , "time", 0.05f, "easetype", "Linear", "islocal", true, "oncomplete","rotateComplete")); break;
            case "2" :  iTween.RotateTo(this.gameObject, iTween.Hash("y", 180 , "time", 0.05f, "easetype", "Linear", "islocal", true, "oncomplete","rotateComplete")); break;
        }
    }

    public void setVehicalName (string id) {
        switch(id) {
            // Flipping the name reverses the next rotation and target.
            case "1" : this.gameObject.name = "2"; break;
            case "2" : this.gameObject.name = "1"; break;
        }
    }
}
