using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hops the object to targetPosition each time it is enabled.
/// </summary>
public class CharacterAnimation : MonoBehaviour {
    Vector3 startPosition, startScale;
    public Vector3 targetPosition;
    void Awake () {
        // Awake comes before the first hop and before anything can hide the object, so this records
        // the pre-hop position. OnDisable restores it for the next hop.
        startPosition = this.gameObject.transform.localPosition;
        startScale = this.gameObject.transform.localScale;
    }
    void OnEnable()
    {
        startScale = this.gameObject.transform.localScale;
        movetoTarget(this.gameObject);
       
    }
    void OnDisable()
    {
        this.gameObject.transform.localPosition = startPosition;
       
    }

    public void movetoTarget(GameObject item)
    {
        // Animation curve for the x axis
        AnimationCurve curveX = AnimationCurve.EaseInOut(0f, item.transform.localPosition.x, 2f, targetPosition.x);
        // Animation curve for the y axis
        AnimationCurve curveY = AnimationCurve.EaseInOut(0f, item.transform.localPosition.y, 2f, targetPosition.y);
        curveX.AddKey(0f, item.transform.localPosition.x);
        curveY.AddKey(0f, item.transform.localPosition.y);
        // The peak 50 units above the target at curve time 1.5 of 2 makes the arc.
        curveY.AddKey(1.5f, targetPosition.y + 50);

        curveY.AddKey(2f, targetPosition.y);
        curveX.AddKey(2f, targetPosition.x);
        // Scale grows by 0.3 between times 0.1 and 0.7, then returns to the enable-time scale at
        // 2: 1 → 1.3 → 1.
        AnimationCurve scaleXCurve = new AnimationCurve(new Keyframe(0.1f, item.transform.localScale.x), new Keyframe(0.7f, item.transform.localScale.x + 0.3f));
        AnimationCurve scaleYCurve = new AnimationCurve(new Keyframe(0.1f, item.transform.localScale.y), new Keyframe(0.7f, item.transform.localScale.y + 0.3f));
        scaleXCurve.AddKey(2f, startScale.x); scaleYCurve.AddKey(2f, startScale.y);
        StartCoroutine(rotateItem(item, curveX, curveY, scaleXCurve, scaleYCurve, false, 0.01f));
   }
    IEnumerator rotateItem(GameObject item, AnimationCurve curveX, AnimationCurve curveY,
                                         AnimationCurve scaleX,AnimationCurve scaleY, bool rotate, float waitTime)

    {
        yield return new WaitForSeconds(waitTime);
        float startTime = Time.time;
        Vector3 startPos = item.transform.localPosition;
        // At 5 curve units per second the hop takes 0.4 s. Past 2 the curves clamp, so the last
        // frame lands on the end keys.
        float speed = 5f;
        float distCovered = 0f;
        // Keep track of the distance moved.

        while (distCovered < 2.1f)
        {
            distCovered = (Time.time - startTime) * speed;
            // Move our position according to our value on the curve.
            item.transform.localPosition = new Vector3(curveX.Evaluate(distCovered), curveY.Evaluate(distCovered), 0f);
            item.transform.localScale = new Vector3(scaleX.Evaluate(distCovered), scaleY.Evaluate(distCovered),0);
            yield return new WaitForFixedUpdate();
        }


    }
}
